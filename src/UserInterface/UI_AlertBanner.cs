/*
 * Holds a TextMeshPro label and sets its text to whatever PopulateBanner is given.
 */
using TMPro;
using UnityEngine;

namespace UnityTemplateProjects.UserInterface
{
    public class UI_AlertBanner : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI alertText;

        public void PopulateBanner(string text)
        {
            alertText.text = text;
        }
    }
}
