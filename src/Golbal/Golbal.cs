// Named by the using lines of the buffs and AI states; the global resources live in
// Assets.Game.Scripts (GlobalRes).
namespace Assets.Game.Scripts.Golbal
{
}
