using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace ZennoVex.Tests.BuildTool
{
    /// <summary>
    /// A woven SampleDmm opened in an AppDomain of its own (the test domain may hold another copy of
    /// the assembly). Each call answers with the invariant text of the result, or the name of the
    /// exception the member threw. Methods are called with null arguments.
    /// </summary>
    internal sealed class WovenDriver : IDisposable
    {
        private readonly AppDomain domain;
        private readonly Probe probe;

        internal WovenDriver(string folder, string options)
        {
            this.domain = AppDomain.CreateDomain("woven", null, new AppDomainSetup { ApplicationBase = folder });
            this.probe = (Probe)this.domain.CreateInstanceFromAndUnwrap(typeof(Probe).Assembly.Location, typeof(Probe).FullName);
            this.probe.Open(options);
        }

        internal string Get(string property) { return this.probe.Run(property, null, false); }
        internal string Set(string property, object value) { return this.probe.Run(property, value, true); }
        internal string Call(string method) { return this.probe.Run(method, null, false); }
        internal void Caching(bool enabled) { this.probe.Caching(enabled); }

        public void Dispose()
        {
            AppDomain.Unload(this.domain);
        }

        internal sealed class Probe : MarshalByRefObject
        {
            private object driver;

            public void Open(string options)
            {
                Type type = Assembly.Load("SampleDmm").GetType("SampleDmm.SampleDmm", true);
                this.driver = Activator.CreateInstance(type, "SIM", false, false, options);
            }

            public void Caching(bool enabled)
            {
                object session = this.driver.GetType().GetProperty("Session").GetValue(this.driver, null);
                object options = session.GetType().GetProperty("InitOptions").GetValue(session, null);
                options.GetType().GetProperty("CachingEnabled").SetValue(options, enabled, null);
            }

            public string Run(string member, object value, bool set)
            {
                Type type = this.driver.GetType();
                try
                {
                    PropertyInfo property = type.GetProperty(member);
                    MethodInfo method = property == null ? Array.Find(type.GetMethods(), m => m.Name == member) : null;
                    object result = method != null ? method.Invoke(this.driver, new object[method.GetParameters().Length])
                        : set ? property.GetSetMethod().Invoke(this.driver, new[] { value })
                        : property.GetValue(this.driver, null);
                    return Convert.ToString(result, CultureInfo.InvariantCulture);
                }
                catch (TargetInvocationException exception)
                {
                    return exception.InnerException.GetType().Name;
                }
            }
        }
    }
}
