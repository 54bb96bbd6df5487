// Stand-in for the CodeStage.AntiCheat.ObscuredTypes namespace, which the code imports and does not use.
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class ImportedOnly { } }
