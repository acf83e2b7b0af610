// Stand-in for UXDivers.Artina.Shared's converters, which XAML also names in this assembly: they live in UXDivers.Artina.Shared.Base.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(UXDivers.Artina.Shared.IsNotNullConverter))]
[assembly: TypeForwardedTo(typeof(UXDivers.Artina.Shared.IsNotStringEmptyConverter))]
[assembly: TypeForwardedTo(typeof(UXDivers.Artina.Shared.NegateBooleanConverter))]
[assembly: TypeForwardedTo(typeof(UXDivers.Artina.Shared.BooleanToObjectConverter<>))]
