using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Axis
{
   /// <summary>
   /// Defines a composite of <see cref="IAxisConfigurationObserver"/>s that behaves as
   /// a single <see cref="IAxisConfigurationObserver"/>.
   /// </summary>
   public class CompositeAxisConfigurationObserver : IAxisConfigurationObserver, IAttributeSourceObserver
   {
      /// <summary>
      /// Observers are kept in the order they were added and notified in that order; duplicates are
      /// allowed and get notified more than once.
      /// </summary>
      private readonly ICollection<IAxisConfigurationObserver> _observerCollection = new List<IAxisConfigurationObserver>();

      /// <summary>
      /// Adds observer to the observer collection.
      /// </summary>
      /// <param name="axisConfigurationObserver">Axis configuration value.</param>
      public void AddObserver(IAxisConfigurationObserver axisConfigurationObserver)
      {
         _observerCollection.Add(axisConfigurationObserver);
      }

      /// <summary>
      /// Removes observer from the observer collection.
      /// </summary>
      /// <param name="axisConfigurationObserver">Axis configuration value.</param>
      public void RemoveObserver(IAxisConfigurationObserver axisConfigurationObserver)
      {
         _observerCollection.Remove(axisConfigurationObserver);
      }

      /// <summary>
      /// Add an attribute source.
      /// </summary>
      /// <param name="attributeSourceManager">Manages the attribute source.</param>
      /// <param name="addedAttributeSources">The attribute sources that have been added.</param>
      public void OnAddAttributeSource(IAttributeSourceManager attributeSourceManager, IEnumerable<IAttributeSource> addedAttributeSources)
      {
         // Sources that are not axis configurations are filtered out; observers may still be
         // called with an empty sequence.
         OnAddAxisConfigurations(addedAttributeSources.OfType<AxisConfiguration>());
      }

      /// <summary>
      /// Remove an attribute source.
      /// </summary>
      /// <param name="attributeSourceManager">Manages the attribute source.</param>
      /// <param name="removedAttributeSources">The attribute sources that have been removed.</param>
      public void OnRemoveAttributeSource(IAttributeSourceManager attributeSourceManager, IEnumerable<IAttributeSource> removedAttributeSources)
      {
         OnRemoveAxisConfigurations(removedAttributeSources.OfType<AxisConfiguration>());
      }

      /// <summary>
      /// Updates an attribute source.
      /// </summary>
      /// <param name="attributeSourceManager">Manages the attribute source.</param>
      /// <param name="attributeSources">The updated attribute sources.</param>
      public void UpdateAttributeSource(IAttributeSourceManager attributeSourceManager, IEnumerable<IAttributeSource> attributeSources)
      {
         UpdateAxisConfigurations(attributeSources.OfType<AxisConfiguration>());
      }
      /// <summary>
      /// Adds an axis configuration.
      /// </summary>
      /// <param name="addedAxisConfiguration">The axis configuration to add.</param>
      public void OnAddAxisConfigurations(IEnumerable<AxisConfiguration> addedAxisConfiguration)
      {
         // The same sequence is handed to every observer, so a lazy query is evaluated again for
         // each one.
         foreach (var observer in _observerCollection)
         {
            observer.OnAddAxisConfigurations(addedAxisConfiguration);
         }
      }

      /// <summary>
      /// Removes an axis configuration.
      /// </summary>
      /// <param name="removedAxisConfiguration">The axis configuration to remove.</param>
      public void OnRemoveAxisConfigurations(IEnumerable<AxisConfiguration> removedAxisConfiguration)
      {
         // Adding or removing an observer from inside a callback changes the list during iteration
         // and throws.
         foreach (var observer in _observerCollection)
         {
            observer.OnRemoveAxisConfigurations(removedAxisConfiguration);
         }
      }

      /// <summary>
      /// Updates an axis configuration.
      /// </summary>
      /// <param name="axisConfiguration">The updated axis configuration.</param>
      public void UpdateAxisConfigurations(IEnumerable<AxisConfiguration> axisConfiguration)
      {
         foreach (var observer in _observerCollection)
         {
            observer.UpdateAxisConfigurations(axisConfiguration);
         }
      }
   }
}
