using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Creates the view model attributes that a tier two view shows.
    /// </summary>
    public delegate IEnumerable<IViewModelAttribute> ViewModelAttributeListCreatorDelegate();
}
