/*
 * Mutable struct grouping a seed, two counts and a difficulty table.
 */
using Rentetor.MetalSlug.Difficulty;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public struct RoomSeedsConfig
    {
        public int seed;
        public int completionCount;
        public int regionsWonInRunCount;
        public RoomProfileDifficultyTable difficultyTable;
    }
}
