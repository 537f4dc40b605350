/*
 * Pairs an ad adapter with a zone and a counter.
 */
using Assets.Scripts.Service.Ad.Interfaces;

namespace Assets.Scripts.Service.Ad
{
	public class AdEntry
	{
		public IAdAdapter Adapter;
		public string Zone;
		public int CurrentCount;
    }
}
