/*
 * Checks that an array attribute fills a gap with default values when an element is inserted past
 * its end, and that an attribute updated from another keeps its own copy of the array.
 */
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// Typed attributes: the array attribute's length and its own backing array.
    /// </summary>
    public class AttributesTests
    {
        [Fact]
        public void AnElementInsertedPastTheEndIsKeptAndACopiedArrayStaysItsOwn()
        {
            var array = new ArrayAttribute<int>(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, null, new[] { 1, 2 });
            array.AddRange(new[] { 3 });
            array.RemoveElementAt(2);

            // After the add and the remove the array is { 1, 2 }, so putting 9 at index 3 leaves
            // index 2 at the default 0.
            array.InsertElementAt(9, 3);
            Assert.Equal(new[] { 1, 2, 0, 9 }, array.GetCurrentValueOfArray());

            var copy = new ArrayAttribute<int>(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, null, new int[0]);
            copy.UpdateFromAttribute(array);
            // Removing from the source after the copy must leave the copy's four elements
            // untouched.
            array.RemoveElementAt(0);
            Assert.Equal(new[] { 1, 2, 0, 9 }, copy.GetCurrentValueOfArray());
        }
    }
}
