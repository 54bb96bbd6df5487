// Stand-in for the UnityEngine.UI namespace, which the code imports and does not use.
namespace UnityEngine.UI { internal static class ImportedOnly { } }
