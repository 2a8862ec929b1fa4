/*
 * Builds the shop panel and lets the player buy from it. InitShop walks the direct children of the
 * scene's "shop(Clone)/center" node and passes each one, by its name, to a filler for cards,
 * weapons or medic items. Each filler rolls fresh goods through DropMgr and writes names, sprites
 * and prices into the item nodes. Clicking an item's image toggles its Texiao highlight through
 * selectBoy, and the buy buttons act on whatever is highlighted. The renew button spends Tili to
 * run InitShop again, so every handler that must exist once is guarded by _bound. Close and leave
 * both advance to the next level scene.
 */
using System.Collections.Generic;
using Data;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 商店Panel
    /// </summary>
    public class ShopUI : MonoBehaviour
    {
        public Button enter;

        public Button close;

        private ShopData _data;

        // Set after the first InitShop, so a restock rebuild adds no second listener to the buy,
        // renew and leave buttons.
        private bool _bound;

        // 初始化，事件监听
        // ret
        //  void
        // arg
        //  data --> 商店数据
        public void UpdateUi(ShopData data)
        {
            enter.onClick.AddListener(OnEnter);
            close.onClick.AddListener(OnClose);
            _data = data;
        }

        private void OnEnter()
        {
        }

        /// <summary>
        /// Used by both the close button and the leave node, so either way out of the shop goes to
        /// the next level scene.
        /// </summary>
        private void OnClose()
        {
            SceneMgr.NextLevelScene();
        }


        // Update is called once per frame
        private void Update()
        {
        }
        /// <summary>
        /// 初始化商店物品
        /// </summary>
        /// <param name="data"></param>
        public void InitShop(ShopData data)
        {
            // GetComponentInChildren<Transform>() on center returns center's own Transform, and
            // iterating a Transform visits its direct children. Each child is matched by its exact
            // name, and children with any other name are ignored.
            foreach (Transform c in GameObject.Find("shop(Clone)/center").GetComponentInChildren<Transform>())
            {
                GameObject goodsGameObject=c.gameObject;
                if ("card".Equals(goodsGameObject.name))
                {
                        InitCard(goodsGameObject, data);
                }
                else if ("weapon".Equals(goodsGameObject.name))
                {
                        InitWeapon(goodsGameObject, data);
                }
                else if ("medic".Equals(goodsGameObject.name))
                {
                        InitMedic(goodsGameObject, data);
                }
                //刷新
                else if ("renew".Equals(goodsGameObject.name) && !_bound)
                {
                    Button renew = goodsGameObject.GetComponent<Button>();
                    // The price label is the Text under the "tili/Text" child of the renew node.
                    goodsGameObject.transform.Find("tili/Text").gameObject.GetComponent<Text>().text = data.Renew_cost.ToString();
                    renew.onClick.AddListener(delegate
                    {
                        // The check is strict: stamina equal to the price is refused, so at least
                        // one point always has to remain. The click takes the price and rebuilds
                        // the whole shop with fresh rolls.
                        if (FileMgr.GetTili()-data.Renew_cost>0) {
                            // For example, with Tili 11 and a cost of 10, 1 is left and the shop
                            // is rebuilt. With Tili 10 and a cost of 10, the else branch prints a
                            // message and nothing changes.
                            FileMgr.SetTili(FileMgr.GetTili() - data.Renew_cost);
                            InitShop(data);
                        } else {
                            print("体力不支，无法刷新商店");
                        }
                    });
                }
                else if ("leave".Equals(goodsGameObject.name) && !_bound)
                {
                     goodsGameObject.GetComponent<Button>().onClick.AddListener(OnClose);
                }
            }
            // Set only after the whole loop, so that every buy, renew and leave node in this first
            // pass is still bound before later rebuilds skip them.
            _bound = true;
        }
       
        /// <summary>
        /// Toggles the Texiao highlight under ga's child at path name. If it is off, it is shown
        /// and the Texiao at the same path on every sibling of ga is hidden, so at most one item
        /// per group stays highlighted. If it is on, it is hidden, which deselects the item.
        /// </summary>
        void selectBoy(GameObject ga,string name)
        {
            Transform curTexiao = ga.transform.Find(name+"/Texiao");
            if (!curTexiao.gameObject.activeInHierarchy)
            {
                AddShow(ga.transform.Find(name).gameObject, "Texiao");
                // Iterates all children of ga's parent, ga included. Its own Texiao is skipped by
                // the comparison with curTexiao, and siblings without that path are skipped by the
                // null check.
                foreach (Transform item in ga.transform.parent.GetComponentInChildren<Transform>())
                {
                    if (item.Find(name+"/Texiao") != null && item.Find(name + "/Texiao") != curTexiao)
                    {
                        AddHide(item.Find(name + "/Texiao").gameObject);
                    }
                }
            }
            else
            {
                AddHide(curTexiao.gameObject);
            }
        }
        
        
        //动态节点添加Show和Hide操作
        public static void AddShow(GameObject ParentNode,string Node)
        {
            // Only direct children are checked. Every child with exactly that name is activated,
            // and if no child has the name, nothing happens.
            foreach (Transform node in ParentNode.transform)
            {
                if (node.name == Node)
                {
                    node.gameObject.SetActive(true);
                }
            }
        }
        public static void AddHide(GameObject obj)
        {
            obj.SetActive(false);
        }
        /// <summary>
        /// 初始化卡片
        /// </summary>
        /// <param name="goodsGameObject">goods</param>
        /// <param name="data"></param>
        public void InitCard(GameObject goodsGameObject, ShopData data)
        {
            // The rolled list is read by the counter i, which advances once per slot. Slots are
            // therefore filled in child order from the first entry, and the number of slots must
            // not exceed the list's length.
            List<SkillData> cardList = DropMgr.GetCardList(data.Card_roll, 5, true);
            
            int i = 0;
            foreach (Transform t in goodsGameObject.GetComponentInChildren<Transform>())
            {
                GameObject cardGameObject=t.gameObject;
                // The sell and buy children are controls. Every other child of the card group is
                // treated as a card slot.
                if (!"sell".Equals(cardGameObject.name) && !"buy".Equals(cardGameObject.name))
                {
                    // Reactivates the slot, because BuyCard hides bought slots and a rebuild has
                    // to bring them back.
                    AddShow(goodsGameObject, cardGameObject.name);
                    // Clears any leftover highlight so that a fresh roll starts with nothing
                    // selected.
                    AddHide(cardGameObject.transform.Find("skill/Texiao").gameObject);
                    // The slot's own Text holds the skill Number. BuyCard reads it back as the
                    // name for its lookups.
                    if (cardGameObject.GetComponent<Text>() == null)
                    {
                        cardGameObject.AddComponent<Text>();
                    }
                        cardGameObject.GetComponent<Text>().text =cardList.ToArray()[i].Number;
                        // The price comes from the card data found by skill number. BuyCard
                        // repeats the same lookup when charging.
                        CardData cardDatum = JsonDataMgr.GetCardDataBySkillName(cardList.ToArray()[i].Number);
                        cardGameObject.transform.Find("skill/Image").gameObject.GetComponent<Image>().sprite = Resources.Load("Image/"+ cardList.ToArray()[i].Pic1, typeof(Sprite)) as Sprite;
                        GameObject child=cardGameObject.transform.Find("skill/Image (1)").gameObject;
                        child.GetComponent<Image>().sprite = Resources.Load("Image (临时)/"+cardList.ToArray()[i].Pic2, typeof(Sprite)) as Sprite;
                        // The Button is added only when the image node has none, so the highlight
                        // listener is attached once. It targets the same slot node on every
                        // rebuild.
                        if (child.GetComponent<Button>() == null)
                        {
                            child.AddComponent<Button>();
                            child.GetComponent<Button>().onClick.AddListener(delegate
                            {
                                selectBoy(cardGameObject, "skill");
                            });
                        }
                        // Rich text shows the name at size 30, followed by a smaller coloured "lv"
                        // and the level.
                        child.transform.Find("Text").gameObject.GetComponent<Text>().text ="<size=30>"+cardList.ToArray()[i].Des_name+"</size>"+"<size=25><color=#A2FF00>lv" + cardList.ToArray()[i].Level +"</color></size>";
                        child.transform.Find("Des").gameObject.GetComponent<Text>().text = cardList.ToArray()[i].Des;
                        child.transform.Find("Type").gameObject.GetComponent<Text>().text = cardList.ToArray()[i].Des_type;
                        cardGameObject.transform.Find("price/Text").gameObject.GetComponent<Text>().text = cardDatum.price.ToString();
                        i++;
                    
                
                }
                if ("buy".Equals(cardGameObject.name) && !_bound)
                {
                    // The buy handler is added on the first build only, and buying goes by which
                    // item is highlighted, not by the item's index.
                    cardGameObject.GetComponent<Button>().onClick.AddListener(delegate { BuyCard(); });
                }
            }
        }

        /// <summary>
        /// Same slot pattern as InitCard for weapons. The "weapon" node shows Pic2, its inner Image
        /// shows Pic1, and the price is read directly from each EquipData.
        /// </summary>
        public void InitWeapon(GameObject goodsGameObject, ShopData data)
        {
            List<EquipData> equipDataList = DropMgr.GetShopWeaponList(data.Weapon_roll,5);
            
            int i = 0;
            foreach (Transform t in goodsGameObject.GetComponentInChildren<Transform>())
            {
                GameObject weaponGameObject=t.gameObject;
                if (!"sell".Equals(weaponGameObject.name) && !"buy".Equals(weaponGameObject.name))
                {
                    AddShow(goodsGameObject, weaponGameObject.name);
                    AddHide(weaponGameObject.transform.Find("weapon/Texiao").gameObject);
                    if (weaponGameObject.GetComponent<Text>() == null)
                    {
                        weaponGameObject.AddComponent<Text>();
                    }
                    // Stores the equipment Number on the slot, where BuyWeapon reads it back.
                    weaponGameObject.GetComponent<Text>().text =equipDataList.ToArray()[i].Number;
                    weaponGameObject.transform.Find("weapon").gameObject.GetComponent<Image>().sprite = Resources.Load("Image/"+ equipDataList.ToArray()[i].Pic2, typeof(Sprite)) as Sprite;
                    GameObject child=weaponGameObject.transform.Find("weapon/Image").gameObject;
                    child.GetComponent<Image>().sprite = Resources.Load("Image/"+equipDataList.ToArray()[i].Pic1, typeof(Sprite)) as Sprite;
                    if (child.GetComponent<Button>() == null)
                    {
                        child.AddComponent<Button>();
                        child.GetComponent<Button>().onClick.AddListener(delegate
                        {
                            selectBoy(weaponGameObject, "weapon");
                        });
                    }

                    weaponGameObject.transform.Find("price/Text").gameObject.GetComponent<Text>().text =
                        equipDataList.ToArray()[i].price.ToString();
                    i++;
                }
                if ("buy".Equals(weaponGameObject.name) && !_bound)
                {
                     weaponGameObject.GetComponent<Button>().onClick.AddListener(delegate { BuyWeapon(); });
                }
            }
        }

        /// <summary>
        /// Fills medic slots with a sprite, a price and the click-to-highlight handler. Unlike the
        /// card and weapon fillers, it does not call AddShow on a slot or store a name in its Text.
        /// Every child except "buy" is treated as a slot.
        /// </summary>
        public void InitMedic(GameObject goodsGameObject, ShopData data)
        {
            // As in the other fillers, the slot count must not exceed the number of rolled
            // entries.
            List<MedicData> medicDatas = DropMgr.GetShopMedicList(data.Medic_roll, 4);
            int i = 0;
            foreach (Transform t in goodsGameObject.GetComponentInChildren<Transform>())
            {
                GameObject medicGameObject=t.gameObject;
                if (!"buy".Equals(medicGameObject.name))
                {
                    AddHide(medicGameObject.transform.Find("medic button/Texiao").gameObject);
                    GameObject child=medicGameObject.transform.Find("medic button/Image").gameObject;
                    child.GetComponent<Image>().sprite =Resources.Load("Image/" + medicDatas.ToArray()[i].pic, typeof(Sprite)) as Sprite;
                    if (child.GetComponent<Button>() == null)
                    {
                        child.AddComponent<Button>();
                        child.GetComponent<Button>().onClick.AddListener(delegate
                        {
                            selectBoy(medicGameObject, "medic button");
                        });
                    }
                    
                    medicGameObject.transform.Find("price/Text").gameObject.GetComponent<Text>().text =
                        medicDatas.ToArray()[i].Price.ToString();
                    i++;
                }
            }
        }

        void BuyCard()
        {
            // Every highlighted card is bought at its shown price, and its node is hidden so it
            // cannot be bought again until the next rebuild.
            foreach (Transform t in GameObject.Find("shop(Clone)/center/card").GetComponentInChildren<Transform>())
            {
                if(!"sell".Equals(t.gameObject.name) && !"buy".Equals(t.gameObject.name))
                    if (t.Find("skill/Texiao").gameObject.activeInHierarchy)
                    {
                        // This is the skill Number that InitCard wrote into the slot's Text.
                        string cardName=t.GetComponent<Text>().text;
                        EquipMgr.GetEquipByName(cardName);
                        // Gold is charged only when AddCard reports success, but the slot is
                        // hidden below in either case.
                        if (FileMgr.AddCard(JsonDataMgr.GetSkillDataByName(cardName)))
                        {
                            // The price is negated before being passed by reference, so AddGold
                            // gets a negative amount. A price of 50 is passed as -50.
                            float price = -JsonDataMgr.GetCardDataBySkillName(cardName).price;
                            FileMgr.AddGold(ref price);
                        }
                        AddHide(t.gameObject);
                    }
            }
        }

        /// <summary>
        /// Same flow as BuyCard for weapons. The equipment comes from EquipMgr.GetEquipByName,
        /// AddEquip decides whether to charge, and the price is looked up by the same name.
        /// </summary>
        void BuyWeapon()
        {
            foreach (Transform t in GameObject.Find("shop(Clone)/center/weapon").GetComponentInChildren<Transform>())
            {
                if(!"sell".Equals(t.gameObject.name) && !"buy".Equals(t.gameObject.name))
                    if (t.Find("weapon/Texiao").gameObject.activeInHierarchy)
                    {
                        if (FileMgr.AddEquip(EquipMgr.GetEquipByName(t.GetComponent<Text>().text)))
                        {
                            float price = -JsonDataMgr.GetEquipDataByName(t.GetComponent<Text>().text).price;
                            FileMgr.AddGold(ref price);
                        }
                        AddHide(t.gameObject);
                    }
            }
        }
    }
}
