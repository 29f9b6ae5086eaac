using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    public static class ZIndexUtility
    {
        /// <summary>
        /// The default ZIndex.
        /// </summary>
        public const int DefaultZIndex = 0;

        /// <summary>
        /// Brings the front item to the front of the list.
        /// </summary>
        /// <param name="frontItem">The front item.</param>
        /// <param name="items">The items.</param>
        public static void BringItemToFront(IZIndexProvider frontItem, IEnumerable<IZIndexProvider> items)
        {
            // Assumes the ZIndex values of the items are exactly 0..count-1 with no repeats.
            // Otherwise RemoveAt or IndexOf will not match. Example: with three items at 0, 1, 2,
            // bringing the item at 1 to the front gives [0, 2, 1], so the items become 0, 2, 1.
            var count = items.Count();
            var zIndexValues = Enumerable.Range(0, count).ToList();
            var frontItemZIndex = (int)frontItem.ZIndex.CurrentValue;

            zIndexValues.RemoveAt(frontItemZIndex);
            zIndexValues.Add(frontItemZIndex);

            // items is enumerated twice, so a lazy sequence must give the same items both times.
            foreach (var item in items)
            {
                var itemZIndex = (int)item.ZIndex.CurrentValue;
                var newItemZIndex = zIndexValues.IndexOf(itemZIndex);

                item.ZIndex.CurrentValue = newItemZIndex;
            }
        }

        /// <summary>
        /// Creates the z index attribute.
        /// </summary>
        /// <param name="helpIdentifier">The help identifier.</param>
        public static IIntegerAttribute CreateZIndexAttribute(string helpIdentifier)
        {
            return AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource(helpIdentifier),
                UnitsFactory.CreateIntegerUnits(Units.None),
                0,
                int.MaxValue,
                0);
        }
    }
}
