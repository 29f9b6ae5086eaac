// Stand-in for the platform's ShapeViewModel (NationalInstruments.Design): the framework names it only to find the stroke-thickness images in its assembly.
namespace NationalInstruments.Design
{
    /// <summary>
    /// The view model of a drawn shape; its assembly holds the stroke-thickness images.
    /// </summary>
    public class ShapeViewModel
    {
    }
}
