// Stand-in for NationalInstruments.SystemModel.HardwareIdentifier of the host's system model.
namespace NationalInstruments.SystemModel
{
    /// <summary>
    /// Identifies a hardware product.
    /// </summary>
    public sealed class HardwareIdentifier
    {
        /// <summary>
        /// Creates the identifier of the product.
        /// </summary>
        public HardwareIdentifier(int productId)
        {
            ProductId = productId;
        }

        /// <summary>
        /// Gets the product id.
        /// </summary>
        public int ProductId { get; }
    }
}
