/*
 * Grows the lock icon to 1.5 times its size while fading it out over 0.5 s, then hides locked and
 * refreshes the item.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.Main.StoryPage
{
    public partial class SecretDetailDlg
    {
        private const float OPEN_LOCK_DURATION = 0.5f;

        /// <summary>
        /// 隠しスレット解放：鍵が消えてから一覧を更新する
        /// </summary>
        private void PlayOpenLockAnima()
        {
            this.lockIcon.transform.DOScale(Vector3.one * 1.5f, OPEN_LOCK_DURATION);
            // Only the fade has a completion callback; both tweens share the same duration.
            this.lockIcon.DOFade(0f, OPEN_LOCK_DURATION).OnComplete(OpenLockAnimaComplete);
        }

        private void OpenLockAnimaComplete()
        {
            this.locked.SetActive(false);
            this.RefreshItem();
        }
    }
}
