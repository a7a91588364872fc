/*
 * Describes a purchasable item, identified by a string key and wrapping a Product whose consumed
 * state it reports. Subclasses supply the price text, loading and buying through callbacks, and
 * may rebuild state from restore data.
 */
using System.Collections.Generic;

namespace Hive.Market
{
	public abstract class Product
	{
		public abstract bool IsConsumed { get; }
		public abstract void Consume(bool restore = false);
	}

	public abstract class Purchase
	{
		private string _key;
		private Product _product;

		public Purchase(string key, Product product)
		{
			_key = key;
			_product = product;
		}

		public string Key { get { return _key; } }
		protected Product Product { get { return _product; } }
		/// <summary>
		/// False when no product was given, without calling into the product.
		/// </summary>
		public bool IsConsumed { get { return _product != null && _product.IsConsumed; } }

		public virtual bool IsLoaded { get { return true; } }
		public abstract string Price { get; }
		public abstract void Load(System.Action cb);
		public abstract void Get(System.Action<bool> cb);

		public virtual void Restore(Dictionary<string, List<string>> data) { }
	}
}
