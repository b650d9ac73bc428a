// Stand-in for the Unity engine's UI module (UnityEngine.UI): the scripts name it in a using and use none of it.
namespace UnityEngine.UI
{
}
