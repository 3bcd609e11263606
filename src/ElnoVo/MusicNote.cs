/*
 * A level note: SpawnTrap places traps by its time and picks commands by its tone's sign.
 */
namespace ElnoVo
{
    public struct MusicNote
    {
        public float time;
        public float tone;
        public float length;
        public string name;
    }
}
