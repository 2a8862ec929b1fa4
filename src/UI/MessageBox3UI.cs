/*
 * A message popup that shows one line of text set through Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class MessageBox3UI : MonoBehaviour
    {
        public void Init(string str)
        {
            transform.Find("center").Find("Text").GetComponent<Text>().text = str;
        }
    }
}
