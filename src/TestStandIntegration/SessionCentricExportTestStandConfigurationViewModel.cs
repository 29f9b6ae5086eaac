/*
 * Fills the session-centric export dialog with one item per session reported by a provider. The
 * export directory is fixed at construction and the user cannot change it. Each item shows the
 * session's description and is marked excluded, with its error message, when the session cannot be
 * exported.
 */
using NationalInstruments.Core;
using NationalInstruments.DataValues;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// A view model that represents an export test stand dialog in a session-centric export configuration.
    /// </summary>
    public class SessionCentricExportTestStandConfigurationViewModel : ExportTestStandConfigurationViewModel
    {
        #region Public Constructors

        public SessionCentricExportTestStandConfigurationViewModel(string documentName, PlatformImage applicationIcon, string exportDirectory) : base(documentName, applicationIcon)
        {
            ExportDirectory = NIPath.FromCurrentPlatformPath(exportDirectory);
        }
        #endregion
        #region Public Properties
        public override bool CanModifyExportDirectory => false;
        #endregion
        #region Protected Methods
        protected override IEnumerable<ExportItemViewModel> CreateExportItemViewModels(ITestStandIntegrationOperationsProvider provider)
        {
            foreach (var info in provider.TestStandIntegrationOperations.CollectTestStandSessionExportInformation())
            {
                // The first argument is the inverse of CanExport: it is the same excluded flag
                // that the pin-centric dialog sets for failed drivers.
                yield return new ExportItemViewModel(!info.CanExport, info.Description, info.ExportErrorMessage);
            }
        }
        #endregion
    }
}
