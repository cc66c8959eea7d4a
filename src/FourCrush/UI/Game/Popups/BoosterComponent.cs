/*
 * Lets the player pick a quantity from 0 to 9 of one booster. Each change in cost is reported
 * through PriceChanged as a signed delta, so a listener can keep a running total. SetUp supplies
 * the name and unit price, and OnBuy reverses the cost of the whole selection and resets the
 * count.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FourCrush.UI.Game.Popups
{
    public class BoosterComponent : MonoBehaviour
    {

        public int Count { get; private set; }
        
        public event UnityAction<int> PriceChanged;

        [SerializeField] private Text _txtName;
        [SerializeField] private Text _txtPrice;
        [SerializeField] private Text _txtCount;

        [SerializeField] private Button _btnPlus;
        [SerializeField] private Button _btnMinus;

        private int _price;
     

        private void OnEnable()
        {
            // Each enable starts the selection at zero without raising PriceChanged, so a
            // listener's total has to be reset separately.
            Count = 0;
            _txtCount.text = Count.ToString();

            _btnPlus.onClick.AddListener(OnPlusButtonClicked);
            _btnMinus.onClick.AddListener(OnMinusButtonClicked);

        }

        private void OnDisable()
        {
            _btnPlus.onClick.RemoveListener(OnPlusButtonClicked);
            _btnMinus.onClick.RemoveListener(OnMinusButtonClicked);

        }

        public void SetUp(BoosterData boosterData)
        {
            _txtName.text = boosterData.Name;
            _price = boosterData.Price;
            _txtPrice.text = _price.ToString();
        }

        public void OnBuy()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            
            // Cancels what the plus clicks added: with price 10 and Count 3 this sends -30, which
            // brings a total fed only by this component back to 0. Callers must read Count before
            // calling, because it is zeroed next.
            PriceChanged?.Invoke(-_price * Count);
            Count = 0;
            _txtCount.text = Count.ToString();
        }

        private void OnPlusButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            
            // Caps the count at 9; the sound still plays on a rejected click.
            if (Count >= 9)
            {
                return;
            }

            Count++;
            _txtCount.text = Count.ToString();

            PriceChanged?.Invoke(_price);
        }

        private void OnMinusButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Button);
            
            if (Count <= 0)
            {
                return;
            }
        
            Count--;
            _txtCount.text = Count.ToString();

            PriceChanged?.Invoke(-_price);
        }
    }
}
