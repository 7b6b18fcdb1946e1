/*
 * Plain data for one boss placement, filled by BossSpawnPoint.Convert; ToString gives the boss
 * name and position.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public class BossSpawn
    {
        public UnityEngine.Vector3 position;
        public Pathfinding.EDirection direction;
        public BossSheet boss;
        public bool elevated;

        public override string ToString()
        {
            return $"{boss?.name} at {position}";
        }
    }
}
