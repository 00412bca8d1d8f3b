/*
 * Plain struct wrapping a health-bar panel and slider. TakeDamage lowers the slider and turns its
 * fill red at 60 or below, and the panel can be shown or hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxvaVo
{
    public struct HealthCanvas
    {
        public GameObject HealthBar_UiPanel;
        public Slider Health_Slider;
        public float MaxHealth;
        private void Start()
        {
            Health_Slider.maxValue = 100;
            Health_Slider.value = 100;

            HideHealthUi();
        }

        public void TakeDamage(float amount)
        {
            Health_Slider.value -= amount;

            // Example: from 100, damage of 45 leaves 55 and the fill turns red; nothing in this
            // struct restores the colour.
            if (Health_Slider.value <= 60)
            {
                Health_Slider.fillRect.gameObject.GetComponent<Image>().color = Color.red;
            }
        }

        public void HideHealthUi()
        {
            HealthBar_UiPanel.SetActive(false);
        }

        public void ShowHealthUi()
        {
            HealthBar_UiPanel.SetActive(true);
        }
    }
}
