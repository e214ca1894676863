// Stand-in for Spine.AtlasPage (Spine runtime): a page of a texture atlas, named by the game's TextureLoader; no atlas is read.
namespace Spine
{
    public class AtlasPage
    {
    }
}
