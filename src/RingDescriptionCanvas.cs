/*
 * Holds a ring's two text labels; destroyMe destroys both label components and disables this
 * script.
 */
using UnityEngine;

public class RingDescriptionCanvas : MonoBehaviour
{
	public UIBitmapFont textMeshTitulo;
	public UIBitmapFont textMeshValor;

	void Start ()
	{
	
	}

	void Update ()
	{
	}

	public void destroyMe ()
	{
		Destroy (textMeshTitulo);
		Destroy (textMeshValor);
		this.enabled = false;
	}
}
