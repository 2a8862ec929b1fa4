/*
 * A two-button confirm dialog. Awake looks up the text and buttons, so Init, which writes the
 * text, must come after it. Each button runs its own optional callback once and then destroys the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;


namespace UI
{
    //弹出提示对话框界面
    public class MessageBoxUI : MonoBehaviour
    {
        public Button btn1;
        public Button btn2;
        public Text text;

        Action func_ok;
        Action func_no;

        void Awake()
        {
            Transform bg = transform.Find("center").Find("Image");
            text = bg.Find("Text").GetComponent<Text>();
            btn1 = bg.Find("queding").GetComponent<Button>();
            btn2 = bg.Find("quxiao").GetComponent<Button>();
            btn1.onClick.AddListener(Click_OK);
            btn2.onClick.AddListener(Click_No);
        }

        /// <summary>
        /// Either callback may be null. Its button then just closes the dialog.
        /// </summary>
        public void Init(string str, Action ok, Action no)
        {
            text.text = str;
            func_ok = ok;
            func_no = no;
        }

        /// <summary>
        /// The callback is cleared before the deferred destroy, so a repeat click cannot run it
        /// twice.
        /// </summary>
        public void Click_OK()
        {
            if (func_ok != null)
            {
                func_ok();
                func_ok = null;
            }

            Destroy(gameObject);
        }

        public void Click_No()
        {
            if (func_no != null)
            {
                func_no();
                func_no = null;
            }

            Destroy(gameObject);
        }

        void Update()
        {
        }
    }
}
