/*
 * Shows one selectable role with its picture from Resources, its display name and its unlock
 * status. The secret hero shows its remaining uses and an ad button, while other roles unlock
 * after a set number of completed rounds. Clicking passes the RoleData to ChoiceScene.UpdateUi,
 * and UpdateUi2 refreshes only the secret hero's use count.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;


namespace UI.Ready
{
    public class PlayerUI : MonoBehaviour
    {
        public Image icon;
        public Text text;
        public Text cost;
        public Text jiesuo;
        public RoleData roleData;

        public void UpdateUi(RoleData data)
        {
            // roleData is stored first so UpdateUi2 and click can read it even if this method
            // returns early.
            roleData = data;
            Texture2D texture = Resources.Load("Image/" + data.Pic) as Texture2D;
            // With no image found, the method returns before setting the texts or the click
            // listener.
            if (texture == null)
            {
                return;
            }

            Sprite te = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            icon.sprite = te;
            text.text = data.Desname;

            if (data.Name.Equals(CommonConfig.secretHero))
            {
                int num = FileMgr.GameData.PlayerData.secretHero;
                cost.text = "可使用" + num + "次";
                if (num > 0)
                {
                    jiesuo.gameObject.SetActive(false);
                }

                transform.Find("movie").gameObject.SetActive(true);
                transform.Find("movie").GetComponent<Button>().onClick.AddListener((() =>
                {
                    Game.AdMgr.GetMe().ShowAd("choose");
                }));
            }
            else
            {
                int num = data.unlock;
                int have = FileMgr.GameData.PlayerData.GameRoundNum;
                // For example, unlock 5 after 3 rounds leaves 2 rounds to go; at 0 or below the
                // lock is hidden and the text is cleared.
                int hang = num - have;
                if (hang > 0)
                {
                    cost.text = "通关" + hang + "次后解锁";
                }
                else
                {
                    jiesuo.gameObject.SetActive(false);
                    cost.text = "";
                }
            }
            GetComponent<Button>().onClick.AddListener(click);
        }


        public void UpdateUi2()
        {
            // Uses the roleData stored by UpdateUi; for any role other than the secret hero
            // nothing changes.
            if (roleData.Name.Equals(CommonConfig.secretHero))
            {
                int num = FileMgr.GameData.PlayerData.secretHero;
                cost.text = "可使用" + num + "次";
                if (num > 0)
                {
                    jiesuo.gameObject.SetActive(false);
                }
            }
        }

        void click()
        {
            if (ChoiceScene.GetMe())
            {
                ChoiceScene.GetMe().UpdateUi(roleData);
            }
        }
    }
}
