// Named by a using line of SeekOpponentState; it holds nothing that file uses.
namespace Assets.Game.Scripts.GameMode.GameMode_UnrealColor
{
}
