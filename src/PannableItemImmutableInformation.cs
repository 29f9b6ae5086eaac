using System.Windows.Controls;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Data structure for holding data about graph items that can be panned to.
    /// </summary>
    /// <remarks>
    /// This structure is immutable so that it has a consistent hash code and doesn't change after inserting elements into a set.
    /// </remarks>
    public sealed class PannableItemImmutableInformation
    {
        /// <summary>
        /// Constructs an instance of <see cref="PannableItemImmutableInformation"/>
        /// </summary>
        /// <param name="pannableItemType">Whether the item is a reference or data line.</param>
        /// <param name="identifier">The unique identifier of the reference or data line on its axis.</param>
        /// <param name="orientation">The orientation (vertical or horizontal) the item is drawn in inside the graph.</param>
        /// <param name="viewInformation">Visibility information to know if the item should be drawn to the UI or not.</param>
        /// <param name="orthogonalPair">The same item on the orthogonal axis (for instance if this is vertical, the passed in parameter would be on the horizontal axis)</param>
        /// <param name="graphPositionViewModel">View model associated with a corresponding Reference or DataLine</param>
        public PannableItemImmutableInformation(PannableItemType pannableItemType, int identifier, Orientation orientation, IGraphPositionRendererInformation viewInformation, PannableItemImmutableInformation orthogonalPair, GraphPositionViewModel graphPositionViewModel)
        {
            PannableItemType = pannableItemType;
            Identifer = identifier;
            Orientation = orientation;
            ViewInformation = viewInformation;
            GraphPositionViewModel = graphPositionViewModel;
            // Setting up the pair also writes back into the other object, so the link always runs
            // both ways.
            if (orthogonalPair != null)
            {
                OrthogonalPair = orthogonalPair;
                OrthogonalPair.OrthogonalPair = this;
            }
        }

        /// <summary>
        /// Whether the item is a reference or data line.
        /// </summary>
        public PannableItemType PannableItemType { get; }

        /// <summary>
        /// The unique identifier of the reference or data line on its axis.
        /// </summary>
        public int Identifer { get; }
        
        /// <summary>
        /// The orientation (vertical or horizontal) the item is drawn in inside the graph.
        /// </summary>
        public Orientation Orientation { get; }

        /// <summary>
        /// Visibility information to know if the item should be drawn to the UI or not.
        /// </summary>
        public IGraphPositionRendererInformation ViewInformation { get; }

        /// <summary>
        /// The same item on the orthogonal axis (for instance if this is vertical, this would be on the horizontal axis)
        /// </summary>
        /// <value>The orthogonal pairing.  May be null, in which case there is no such pair and calls to this property will return null.</value>
        public PannableItemImmutableInformation OrthogonalPair { get; private set; }

        /// <summary>
        /// The view model associated with a corresponding Reference or DataLine
        /// </summary>
        public GraphPositionViewModel GraphPositionViewModel { get; }

        /// <summary> Determines whether the specified <see cref="object"/> is equal to this instance. </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Only the type, orientation and identifier are compared. The view information, view
            // model and pair are ignored.
            var other = obj as PannableItemImmutableInformation;

            // If obj is some other type, other is null and the first comparison is false.
            if (PannableItemType == other?.PannableItemType && Orientation == other.Orientation
                && Identifer == other.Identifer)
            {
                return true;
            }

            return false;
        }

        /// <summary>Returns a hash code for this instance</summary>
        public override int GetHashCode()
        {
            // The hash uses the same three fields as Equals, so the value stays stable while the
            // object sits in a set.
            return PannableItemType.GetHashCode() + Identifer.GetHashCode() * 7 + Orientation.GetHashCode() * 11;
        }
    }
}
