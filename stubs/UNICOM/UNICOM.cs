// Stand-in for the UNICOM and UNICOM.Facebook.RestApi namespaces, which the code imports and does not use.
namespace UNICOM.Facebook.RestApi { internal static class ImportedOnly { } }
