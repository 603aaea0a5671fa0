// Stand-in for the Android half of Xamarin.Forms (Forms.Init, Forms.Context), which needs the real Android.
using System;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Android.Content.Context Context { get; private set; }

        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = DispatchProxy.Create<IPlatformServices, PlatformServices>();
        }

        // DependencyService asks only for the assemblies that hold [assembly: Dependency] lines.
        public class PlatformServices : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == "GetAssemblies" ? AppDomain.CurrentDomain.GetAssemblies() : throw new NotSupportedException(method.Name);
        }
    }
}
