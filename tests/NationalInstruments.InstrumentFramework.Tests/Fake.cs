using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// Stands in for an interface: records the names of the members called and answers from the given values, calling
    /// a delegate given for a method with its arguments; other members return their default.
    /// </summary>
    public class Fake<T> : DispatchProxy
    {
        private Dictionary<string, object> _answers = new Dictionary<string, object>();

        public List<string> Calls { get; } = new List<string>();

        public static T Create(params (string Member, object Value)[] answers)
        {
            var proxy = DispatchProxy.Create<T, Fake<T>>();
            ((Fake<T>)(object)proxy)._answers = answers.ToDictionary(a => a.Member, a => a.Value);
            return proxy;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add(targetMethod.Name);
            var member = targetMethod.Name.StartsWith("get_") ? targetMethod.Name.Substring(4) : targetMethod.Name;
            if (_answers.TryGetValue(member, out var answer))
            {
                return answer is Delegate method ? method.DynamicInvoke(args) : answer;
            }

            return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void)
                ? Activator.CreateInstance(targetMethod.ReturnType)
                : null;
        }
    }

    internal static class Wait
    {
        /// <summary>
        /// Waits until the condition holds, for ten seconds at most.
        /// </summary>
        public static void For(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "The condition did not hold in time.");
                Thread.Sleep(20);
            }
        }
    }
}
