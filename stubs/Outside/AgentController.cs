// Stand-in for the steering library used by WaypointsGenerator: a Dubins-path agent (Point2d, AgentState, AgentController).
using System;

public struct Point2d
{
	public double first, second;
	public Point2d (double first, double second) { this.first = first; this.second = second; }
}

public class AgentState
{
	public Point2d pos;
	public double theta; // radians, counterclockwise from +x
	public AgentState Copy () => new AgentState { pos = pos, theta = theta };
}

public class AgentController
{
	readonly double speed, radius;
	// Assumed to be the original library's maximum turn rate (rad/s); stored only, since the path is fixed by speed and turnRadius.
	readonly double maxTurnRate;
	AgentState state = new AgentState (), start = new AgentState (), goal = new AgentState ();
	int[] kinds; double[] lengths; // per segment: +1 left, -1 right, 0 straight; arc lengths
	double travelled, total = -1;

	public AgentController (double speed, double maxTurnRate, double turnRadius)
	{
		this.speed = speed; this.maxTurnRate = maxTurnRate;
		radius = turnRadius > 1e-6 ? turnRadius : 1e-6;
	}

	public void SetState (AgentState s) { start = s.Copy (); state = s.Copy (); total = -1; }
	public void SetGoal (AgentState g) { goal = g.Copy (); total = -1; }
	public AgentState GetState () => state.Copy ();

	// Advances speed*dt along the path; false (and state == goal) once the goal is reached.
	public bool Update (float dt)
	{
		if (total < 0) Plan ();
		double next = travelled + speed * dt;
		if (!(total > 1e-9) || !(next > travelled) || next >= total) { state = goal.Copy (); travelled = Math.Max (travelled, total); return false; }
		travelled = next;
		state = Sample (travelled);
		return true;
	}

	AgentState Sample (double s)
	{
		double x = start.pos.first, y = start.pos.second, th = start.theta;
		for (int i = 0; i < 3 && s > 0; i++) {
			double l = Math.Min (s, lengths [i]); s -= l;
			int k = kinds [i];
			if (k == 0) { x += l * Math.Cos (th); y += l * Math.Sin (th); continue; }
			double th2 = th + k * l / radius;
			x += k * radius * (Math.Sin (th2) - Math.Sin (th));
			y -= k * radius * (Math.Cos (th2) - Math.Cos (th));
			th = th2;
		}
		return new AgentState { pos = new Point2d (x, y), theta = th };
	}

	static double Mod2Pi (double a) { a %= 2 * Math.PI; return a < 0 ? a + 2 * Math.PI : a; }

	// Shortest of the six Dubins words, in the normalised frame (radius 1, start-goal along +x).
	void Plan ()
	{
		travelled = 0;
		double dx = goal.pos.first - start.pos.first, dy = goal.pos.second - start.pos.second;
		double d = Math.Sqrt (dx * dx + dy * dy) / radius, phi = Math.Atan2 (dy, dx);
		double a = Mod2Pi (start.theta - phi), b = Mod2Pi (goal.theta - phi);
		double sa = Math.Sin (a), sb = Math.Sin (b), ca = Math.Cos (a), cb = Math.Cos (b), cab = Math.Cos (a - b);
		double best = double.PositiveInfinity, t, p, q, sq, tmp;
		void Try (int k0, int k1, int k2, double t_, double p_, double q_)
		{
			double len = t_ + p_ + q_;
			if (len < best) { best = len; kinds = new[] { k0, k1, k2 }; lengths = new[] { t_ * radius, p_ * radius, q_ * radius }; }
		}
		// LSL
		sq = 2 + d * d - 2 * cab + 2 * d * (sa - sb);
		if (sq >= 0) { tmp = Math.Atan2 (cb - ca, d + sa - sb); Try (1, 0, 1, Mod2Pi (tmp - a), Math.Sqrt (sq), Mod2Pi (b - tmp)); }
		// RSR
		sq = 2 + d * d - 2 * cab + 2 * d * (sb - sa);
		if (sq >= 0) { tmp = Math.Atan2 (ca - cb, d - sa + sb); Try (-1, 0, -1, Mod2Pi (a - tmp), Math.Sqrt (sq), Mod2Pi (tmp - b)); }
		// LSR
		sq = -2 + d * d + 2 * cab + 2 * d * (sa + sb);
		if (sq >= 0) { p = Math.Sqrt (sq); tmp = Math.Atan2 (-ca - cb, d + sa + sb) - Math.Atan2 (-2, p); Try (1, 0, -1, Mod2Pi (tmp - a), p, Mod2Pi (tmp - b)); }
		// RSL
		sq = -2 + d * d + 2 * cab - 2 * d * (sa + sb);
		if (sq >= 0) { p = Math.Sqrt (sq); tmp = Math.Atan2 (ca + cb, d - sa - sb) - Math.Atan2 (2, p); Try (-1, 0, 1, Mod2Pi (a - tmp), p, Mod2Pi (b - tmp)); }
		// RLR
		tmp = (6 - d * d + 2 * cab + 2 * d * (sa - sb)) / 8;
		if (Math.Abs (tmp) <= 1) {
			p = Mod2Pi (2 * Math.PI - Math.Acos (tmp));
			t = Mod2Pi (a - Math.Atan2 (ca - cb, d - sa + sb) + p / 2);
			q = Mod2Pi (a - b - t + p); Try (-1, 1, -1, t, p, q);
		}
		// LRL
		tmp = (6 - d * d + 2 * cab + 2 * d * (sb - sa)) / 8;
		if (Math.Abs (tmp) <= 1) {
			p = Mod2Pi (2 * Math.PI - Math.Acos (tmp));
			t = Mod2Pi (-a - Math.Atan2 (ca - cb, d + sa - sb) + p / 2);
			q = Mod2Pi (b - a - t + p); Try (1, -1, 1, t, p, q);
		}
		total = best * radius; // NaN/infinite inputs leave total non-positive-or-NaN: Update then stops at once
		if (double.IsInfinity (total)) total = 0;
	}
}
