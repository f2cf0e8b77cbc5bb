// Namespaces the sources import without using a type from them. A namespace exists in C# only
// with a type in it, so each holds an empty placeholder.

namespace KVL_DXM
{
	internal static class NamespacePlaceholder { }
}

namespace de.belderio.VideoLibrary.Source.Common
{
	internal static class NamespacePlaceholder { }
}

namespace de.belderio.VideoLibrary.Source.DXM.Common
{
	internal static class NamespacePlaceholder { }
}

namespace de.belderio.VideoLibrary.Source.DXM.Exposure
{
	internal static class NamespacePlaceholder { }
}

namespace de.belderio.VideoLibrary.Controls.HelperControls
{
	internal static class NamespacePlaceholder { }
}

namespace de.belderio.VideoLibrary.GUIControls.SpecialControls
{
	internal static class NamespacePlaceholder { }
}
