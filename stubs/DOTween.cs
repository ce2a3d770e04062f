// Stand-in for DOTween: the menu scripts import DG.Tweening but call none of its members.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
