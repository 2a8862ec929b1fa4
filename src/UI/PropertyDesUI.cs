/*
 * A closable info panel. Its close button destroys the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    public class PropertyDesUI : MonoBehaviour
    {
        private void Awake()
        {
            transform.Find("center").Find("close").GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(gameObject);
            });
        }
    }
}
