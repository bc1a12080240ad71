// Stand-ins for DOTween and Unity's SceneManagement: CallAndroid names them and calls nothing in them.
namespace DG.Tweening
{
}

namespace UnityEngine.SceneManagement
{
}
