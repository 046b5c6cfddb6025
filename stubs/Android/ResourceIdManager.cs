// Stand-in for the one member of Mono.Android that the generated Resource.Designer.cs calls:
// no registry here serves Xamarin.Android. With no library resources to renumber, it does nothing.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
