// Stand-in for the GUIAnimator namespace, which the code imports and does not use.
namespace GUIAnimator { internal static class ImportedOnly { } }
