// Named by the using lines of UISelectCar and UIResultIOMode; it holds nothing they use.
namespace Assets.Game.Scripts.Constant
{
}
