// Stand-in for libraries that src only imports and never calls: each namespace holds one internal
// marker type, since a namespace without any type does not exist for a referencing assembly.
namespace Hypertext { internal static class ImportedOnly { } }
namespace VacuumShaders.TheAmazingWireframeShader { internal static class ImportedOnly { } }
namespace DarkTonic.MasterAudio { internal static class ImportedOnly { } }
namespace NCMB { internal static class ImportedOnly { } }
namespace Ookii.Dialogs { internal static class ImportedOnly { } }
namespace LT { internal static class ImportedOnly { } }
namespace motion { internal static class ImportedOnly { } }
