using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines static helper functions to create instances of <see cref="IViewModelAttribute"/>s 
    /// </summary>
    public static class ViewModelAttributeFactory
    {
        /// <summary>
        /// Creates an instance of <see cref="IGroupViewModelAttribute"/>
        /// </summary>
        /// <param name="group">The name of the group</param>
        /// <param name="isDefault">Whether this group will be the default on an instrument user interface</param>
        /// <param name="isDocumentation">Whether the group represents documentation or not</param>
        /// <param name="parent">The optional parent group attribute</param>
        /// <param name="helpSource">The help source of the group</param>
        /// <returns>An implementation of the <see cref="IGroupViewModelAttribute"/>. </returns>
        public static IGroupViewModelAttribute CreateGroupViewModelAttribute(string group, bool isDefault, bool isDocumentation, IGroupViewModelAttribute parent, IHelpSource helpSource)
        {           
            // The parameter order differs from this method: the name comes third in the
            // constructor call.
            return new GroupViewModelAttribute(isDefault, isDocumentation, group, parent, helpSource);
        }
    }
}
