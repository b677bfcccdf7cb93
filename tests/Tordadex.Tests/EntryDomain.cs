using System;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tordadex.Tests
{
    /// <summary>
    /// The test host has no entry assembly, which EntryAssemblyInformation needs. Run starts this
    /// test assembly as the program of a new AppDomain and runs one static scenario method there.
    /// </summary>
    public static class EntryDomain
    {
        public static int Main(string[] args)
        {
            if (args[0] == "crash")
            {
                // Run as a program of its own by ExHandlerTests: hands a crash to the reporter.
                ExceptionHandler.RunHandler(new InvalidOperationException("test crash"), "from the crash test");
            }
            string result = "ok";
            try
            {
                Type.GetType(args[0]).GetMethod(args[1]).Invoke(null, null);
            }
            catch (TargetInvocationException ex)
            {
                result = ex.InnerException.ToString();
            }
            AppDomain.CurrentDomain.SetData("result", result);
            return 0;
        }

        public static void Run(Action scenario)
        {
            // libgdiplus hands a working token only to the first domain that starts it; Mono's
            // images in a domain without one are never freed on Dispose. Start it here first.
            new System.Drawing.Bitmap(1, 1).Dispose();
            var setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ShadowCopyFiles = "false";
            // The domain is not unloaded: unloading and creating domains again crashes Mono.
            var domain = AppDomain.CreateDomain(scenario.Method.Name, null, setup);
            domain.ExecuteAssembly(new Uri(typeof(EntryDomain).Assembly.CodeBase).LocalPath,
                new[] { scenario.Method.DeclaringType.AssemblyQualifiedName, scenario.Method.Name });
            var result = (string)domain.GetData("result");
            Assert.True(result == "ok", result);
        }
    }
}
