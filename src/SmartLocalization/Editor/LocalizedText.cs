using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// Listens to the language manager for language change events.
    /// Automatically updates text object with value of selected key in the inspector.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        // Text object that will receive the localized text
        private Text textObject = null;

        // Insert here the key that will be replaced by the localized value
        public string localizedKey = "INSERT_KEY_HERE";

        // Use this for initialization       
        private void Start()
        {
            // fetch text 
            textObject = GetComponent<Text>();

            // Register language manager event
            LanguageManager languageManager = LanguageManager.Instance;
            // Subscribes before the first update so no language change is missed. OnDestroy
            // removes the handler.
            languageManager.OnChangeLanguage += OnChangeLanguage;

            // Update for the first time
            OnChangeLanguage(languageManager);
        }

        // Unregister event from other object being destroyed.
        private void OnDestroy()
        {
            // Checks HasInstance before using Instance, because the manager may be destroyed
            // before this object when the scene closes.
            if (LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }

        /// <summary>
        /// Event handler; called when the language manage changes language.
        /// </summary>
        private void OnChangeLanguage(LanguageManager languageManager)
        {
            // Update selected text value.
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
