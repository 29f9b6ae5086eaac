using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides extensions for working with <see cref="JsonSerializer"/>
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        /// Walks a json object and gives a predicate the property node for each property. 
        /// </summary>
        /// <param name="node"> The JSON object to walk. </param>
        /// <param name="propertyPredicate"> The property predicate to execute for each property node. </param>
        /// <returns>
        /// True if the property predicate returns true at any point in the walk.
        /// </returns>
        public static bool WalkNode(this JToken node, Predicate<JProperty> propertyPredicate)
        {
            // Results are combined with a non-short-circuiting OR, so the walk always visits every
            // property even after the predicate has returned true.
            bool returnValue = false;

            // Token types other than object, array and property, such as primitive values, add
            // nothing and end the recursion.
            if (node.Type == JTokenType.Object)
            {
                foreach (JProperty child in node.Children<JProperty>())
                {
                    returnValue |= child.WalkNode(propertyPredicate);
                }
            }
            else if (node.Type == JTokenType.Array)
            {
                foreach (JToken child in node.Children())
                {
                    returnValue |= child.WalkNode(propertyPredicate);
                }
            }
            else if (node.Type == JTokenType.Property)
            {
                // The predicate sees the property before its value is walked, so nested properties
                // are visited parent first.
                JProperty propertyNode = node as JProperty;
                returnValue |= propertyPredicate(propertyNode);
                foreach (JToken child in node.Children())
                {
                    returnValue |= child.WalkNode(propertyPredicate);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Checks whether or not the object contains the passed in property name
        /// </summary>
        ///<returns>True is property is found false otherwise.</returns>
        /// <param name="jsonObject">The json object to check.</param>
        /// <param name="propertyNames">The names of the properties wanted.</param>
        public static bool IsPropertyPresent(this JObject jsonObject, params string[] propertyNames)
        {
            // A null object counts as having none of the properties.
            if (jsonObject == null)
            {
                return false;
            }

            bool returnValue = false;
            IEnumerable<JProperty> properties = jsonObject.Properties();
            foreach (string propertyName in propertyNames)
            {
                // True if any one of the names is present, not all of them. An empty names list
                // returns false.
                returnValue |= properties.Any(property => property.Name == propertyName);
            }
            return returnValue;
        }

        /// <summary>
        /// Returns a JSON object in the array whose <paramref name="key"/> has the specified <paramref name="value"/>
        /// </summary>
        /// <param name="array">The array to search.</param>
        /// <param name="key">The key to match.</param>
        /// <param name="value">The value to match.</param>
        public static JObject ObjectInArrayWithMatch(this JArray array, string key, string value)
        {
            JObject objectFound = null;

            // Every element has to be a JObject containing key, otherwise the cast or the ToObject
            // call throws.
            foreach (JObject jsonObject in array)
            {
                // There is no early exit, so if several objects match, the last one is returned.
                // No match returns null.
                if (jsonObject[key].ToObject<string>() == value)
                {
                    objectFound = jsonObject;
                }
            }
            return objectFound;
        }
    }
}
