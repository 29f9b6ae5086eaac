using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Axis.Internal;

namespace NationalInstruments.InstrumentFramework.Axis
{
   /// <summary>
   /// Handles holding the axis configuration objects for all of the axes.
   /// </summary>
   public sealed class AxisConfigurationManager : AttributeSourceManager<AxisSpecification, AxisConfiguration>, IAxisConfigurationManager
   {
      /// <summary>
      /// Handle adding attribute sources.
      /// </summary>
      /// <returns>The attribute sources that have been added.</returns>
      public override IEnumerable<IAttributeSource> HandleAddedAttributeSources()
      {
         // The model and driver copies of each axis are built in pairs, and every added model
         // source has a matching driver clone.
         var attributeSourcesAdded = new List<IAttributeSource>();
         var driverAttributesSourcesToAdd = new List<IAttributeSource>();

         while (AddQueue.TryDequeue(out var axisSpecification))
         {
            var modelAxisConfiguration = axisSpecification.CreateAxisConfiguration();
            // The driver copy is cloned before the imported settings are applied, so only the
            // driver copy receives them here.
            var driverAxisConfiguration = modelAxisConfiguration.Clone();
            ModelMemento.AddAttributeSource(modelAxisConfiguration);
            DriverMemento.AddAttributeSource(driverAxisConfiguration);
            attributeSourcesAdded.Add(modelAxisConfiguration);
            driverAttributesSourcesToAdd.Add(driverAxisConfiguration);
            if (axisSpecification is IAxisSpecificationFromConfiguration axisSpecificationFromConfiguration)
            {
               // The imported JSON is written under the driver memento lock so that readers on
               // other threads never see a half-applied configuration.
               using (ObtainDriverMementoLock(driverAxisConfiguration))
               {
                  ((AxisConfiguration)driverAxisConfiguration).ExchangeConfiguration(axisSpecificationFromConfiguration.Lexicon, axisSpecificationFromConfiguration.Container, false);
               }
            }
         }

         // Observers are notified once per batch, and not at all when the queue was empty.
         if (attributeSourcesAdded.Count > 0)
         {
            ModelMemento.OnAttributeSourcesAdded(attributeSourcesAdded);
            DriverMemento.OnAttributeSourcesAdded(driverAttributesSourcesToAdd);
         }

         return attributeSourcesAdded;
      }

      /// <summary>
      /// Handle removing attribute sources.
      /// </summary>
      /// <returns>The attribute sources that have been removed.</returns>
      public override IEnumerable<IAttributeSource> HandleRemovedAttributeSources()
      {
         var attributeSourcesRemoved = new List<IAttributeSource>();

         while (RemoveQueue.TryDequeue(out var axisSpecification))
         {
            // Matching is done by identifier; when either copy is missing, nothing is removed and
            // the specification is dropped without any error.
            var modelAxisConfigurationToRemove = ModelSources.FirstOrDefault(configuration => configuration.IsEquivalent(axisSpecification));
            var driverAxisConfigurationToRemove = DriverSources.FirstOrDefault(configuration => configuration.IsEquivalent(axisSpecification));

            if (driverAxisConfigurationToRemove != null && modelAxisConfigurationToRemove != null)
            {
               ModelMemento.RemoveAttributeSource(modelAxisConfigurationToRemove);
               DriverMemento.RemoveAttributeSource(driverAxisConfigurationToRemove);
               attributeSourcesRemoved.Add(modelAxisConfigurationToRemove);
            }
         }

         return attributeSourcesRemoved;
      }

      /// <summary>
      /// Basic implementation to remove all attribute sources.
      /// </summary>
      public override void RemoveAllSources()
      {
      }

      /// <inheritdoc />
      public override void AddAttributeSource(IConfigurationLexicon lexicon, JObject configuration)
      {
         // Only queued here; the axis is created later when HandleAddedAttributeSources runs.
         var axisSpecification = CreateAxisSpecificationForImport(lexicon, configuration);
         AddAxisConfiguration(axisSpecification);
      }

      /// <summary>
      /// Basic implementation to clear the add and remove queue.
      /// </summary>
      public override void ClearAddAndRemoveQueue()
      {
      }

      /// <summary>
      /// Adds a new axis configuration.
      /// </summary>
      /// <param name="axisSpecification">The new axis configuration.</param>
      public void AddAxisConfiguration(AxisSpecification axisSpecification)
      {
         AddQueue.Enqueue(axisSpecification);
      }

      /// <summary>
      /// Removes an existing axis configuration.
      /// </summary>
      /// <param name="axisConfiguration">The axis configuration to remove.</param>
      public void RemoveAxisConfiguration(AxisConfiguration axisConfiguration)
      {
         // Removal is queued by identifier only, so any configuration with the same identifier
         // matches.
         RemoveQueue.Enqueue(new RemovedAxisSpecification(axisConfiguration.Identifier.CurrentValue));
      }

      /// <summary>
      /// Creates an instance of <see cref="AxisSpecification"/> based on the type of the axis configuration.
      /// </summary>
      /// <param name="lexicon">) IConfigurationLexicon.</param>
      /// <param name="configuration">JSON object to create from.</param>
      /// <returns>An instance of a populated <see cref="AxisSpecification"/>.</returns>
      private AxisSpecification CreateAxisSpecificationForImport(IConfigurationLexicon lexicon, JObject configuration)
      {
         // time specifications have a chart length in seconds respective to them.
         if (configuration.IsPropertyPresent(lexicon.ChartLengthInSeconds))
         {
            return new TimeAxisSpecificationFromConfiguration(lexicon, configuration);
         }

         return new DoubleAxisSpecificationFromConfiguration(lexicon, configuration);
      }
   }
}
