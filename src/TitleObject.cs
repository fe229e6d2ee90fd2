using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// タイトル用のオブジェクトクラス
    /// </summary>
    public class TitleObject : BaseObject
    {
    }
}
