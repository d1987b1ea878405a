// A plain stand-in for the Unity engine: UnityScript's runtime namespace, which the scripts name and do not call.
namespace UnityScript.Lang
{
    public static class Extensions { }
}
