/*
 * Declares three enumerations without explicit values, so each member's number follows its
 * position and reordering members changes their numeric values.
 */
namespace ProceduralWorldGenerator
{
    public enum BiomeType
    {
        /// <summary>
        /// None is zero, the default of any unset BiomeType value.
        /// </summary>
        None,

        Tundra,
        Grass_Desert,
        Desert,
        Taiga,

        Temperate_Grass_land,
        Tropical_Grass_Land,
        Temperate_Deciduous_Forest,
        Tropical_Deciduous_Forest,
        Temperate_Rain_Forest,
        Tropical_Rain_Forest
    }

    enum NatureType
    {
        None,
        Grass,
        Flower,
        Bush,
        Cactus,
        Tree
    }

    enum ViewType
    {
        /// <summary>
        /// Seed is first, so it is the zero default of ViewType.
        /// </summary>
        Seed,
        Land,
        Elevation,
        Temperature,
        Humidity,
        Composite,
        BiomeType
    }
}
