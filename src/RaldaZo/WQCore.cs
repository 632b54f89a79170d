// Named by the using line of RaldaZoRanklistHelper; it holds nothing that file uses.
namespace WQ.Core
{
}
