/*
 * Keeps a count between a minimum and maximum set by SetData, changed one step at a time by the
 * minus and plus buttons. Each button change refreshes the text, disables whichever button sits at
 * a bound, and reports the new count through clickCallback.
 */
using Game.Common.Delegate;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Common
{
    /// <summary>
    /// 個数を増減するカウンター
    /// </summary>
    public class NumberCounter : MonoBehaviour
    {
        public Button minusBtn;
        public Button plusBtn;
        public Text countText;

        public DelegateConstant.IntDelegate clickCallback;

        private int min;
        private int max;
        private int count;

        public int Count
        {
            get { return count; }
        }

        private void Start()
        {
            minusBtn.onClick.AddListener(MinusBtnOnClickHandler);
            plusBtn.onClick.AddListener(PlusBtnOnClickHandler);
        }

        private void OnDestroy()
        {
            minusBtn.onClick.RemoveListener(MinusBtnOnClickHandler);
            plusBtn.onClick.RemoveListener(PlusBtnOnClickHandler);
        }

        public void SetData(int min, int max)
        {
            this.min = min;
            this.max = max;
            // Resets to min without firing clickCallback; callers read Count if they need the
            // value.
            count = min;
            Refresh();
        }

        private void MinusBtnOnClickHandler()
        {
            ChangeCount(count - 1);
        }

        private void PlusBtnOnClickHandler()
        {
            ChangeCount(count + 1);
        }

        private void ChangeCount(int value)
        {
            // Backs up the disabled buttons. If min is greater than max, every change is refused.
            if (value < min || value > max)
            {
                return;
            }
            count = value;
            Refresh();
            if (clickCallback != null)
            {
                clickCallback(count);
            }
        }

        private void Refresh()
        {
            countText.text = count.ToString();
            minusBtn.interactable = count > min;
            plusBtn.interactable = count < max;
        }
    }
}
