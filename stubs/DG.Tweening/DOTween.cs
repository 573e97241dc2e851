// Stand-in for the DG.Tweening package: an empty namespace, since the game names it in a using
// and calls nothing of it.
namespace DG.Tweening
{
}
