/*
 * Supplies an Android-native HTTP message handler to shared code through the provider interface,
 * using Xamarin.Android.Net's AndroidClientHandler.
 */
using System.Net.Http;

using Xamarin.Android.Net;

using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Droid.DependencyServices {

    public class AndroidHttpMessageHandlerProvider : INativeHttpMessageHandlerProvider
    {
        public HttpMessageHandler Get() {
            // Each call builds a new handler, and none is cached or shared between callers.
            return new AndroidClientHandler();
        }
    }
}
