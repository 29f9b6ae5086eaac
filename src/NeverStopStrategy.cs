/*
 * Run-mode strategy whose explicitly implemented ShouldStop always returns false.
 */
namespace NationalInstruments.InstrumentFramework
{
    public sealed class NeverStopStrategy : IRunModeInformationStrategy
    {
        bool IRunModeInformationStrategy.ShouldStop => false;
    }
}
