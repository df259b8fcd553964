// Stand-in for the app store's billing service behind InAppManager: a product catalogue (ids,
// price text, price number) and the player's purchases. It answers unpaid: nothing is owned and
// every purchase is refused. Only a test's own call to MarkOwned sets a product owned.
using System.Collections.Generic;
using System.Linq;

public static class Store
{
    public class Product
    {
        public string id;
        public string priceText;
        public decimal price;
    }

    const string Prefix = "com.game.flight.";

    // Price texts carry two decimals: the store offers read the currency's separators from them.
    static readonly Product[] catalogue =
    {
        new Product { id = Prefix + "learjet", priceText = "₩4,400.00", price = 4400m },
        new Product { id = Prefix + "b737", priceText = "₩5,500.00", price = 5500m },
        new Product { id = Prefix + "harbor", priceText = "₩3,300.00", price = 3300m },
        new Product { id = Prefix + "learjet_promotion", priceText = "₩2,200.00", price = 2200m },
        new Product { id = Prefix + "b737_promotion", priceText = "₩2,750.00", price = 2750m },
        new Product { id = Prefix + "pack_commercial", priceText = "₩4,400.00", price = 4400m },
        new Product { id = Prefix + "pack_private", priceText = "₩3,300.00", price = 3300m },
        new Product { id = Prefix + "pack_cargo", priceText = "₩4,400.00", price = 4400m },
        new Product { id = Prefix + "pack_cities", priceText = "₩2,200.00", price = 2200m },
        new Product { id = Prefix + "premium_subscribe", priceText = "₩1,100.00", price = 1100m },
        new Product { id = Prefix + "all_products", priceText = "₩9,900.00", price = 9900m },
    };

    static readonly HashSet<string> owned = new HashSet<string>();

    public static Product Find(string id) => catalogue.FirstOrDefault(p => p.id == id);

    public static bool Owns(string id) => owned.Contains(id);

    /// <summary>Refused, unless the product is already owned (a restore).</summary>
    public static bool Purchase(string id) => Owns(id);

    /// <summary>For tests only: the player owns this product.</summary>
    public static void MarkOwned(string id) => owned.Add(id);

    public static void Reset() => owned.Clear();
}
