/*
 * Builds and tears down the game's screens by loading prefabs from Resources under "Profabs/" and
 * placing them under the object named "Canvas". Particle effects are loaded from "Partical/" and
 * placed under the "texiao" child of the "Battle " object. Full screen switches go through
 * ClearScene. FightScene only hides the current Canvas children, so that MainScene(true) can show
 * them again and destroy what the battle added. Most helpers create an object, then either fetch a
 * component the prefab already carries or add one, and pass it data. SingleDesUi lets only one
 * description popup be tracked at a time across the card, equipment and medic methods.
 */
using System;
using System.Collections.Generic;
using Data;
using Entity;
using Role;
using Role.States;
using Scene;
using UI;
using UI.Ready;
using UI.Result;
using UnityEngine;
using UnityEngine.UI;
using Animation;

namespace Game
{
    public class SceneMgr
    {
        /// <summary>
        /// Non-null means a description popup is showing, and any further show request from
        /// CardDesUi, EquipDesUi or MedicDesUi is ignored until a hide call destroys it. ClearScene
        /// and MainScene(true) reset it to null because the popup is a Canvas child those methods
        /// destroy.
        /// </summary>
        public static GameObject SingleDesUi;

        /// <summary>
        /// Removes every Canvas child and every object tagged "skill", and shuts down and pauses
        /// the current RoleMgr instance. Unity's Destroy takes effect at the end of the frame, so
        /// destroying children while iterating canvas.transform does not disturb the loop.
        /// </summary>
        public static void ClearScene()
        {
            // Cleared first because any popup it refers to is one of the Canvas children destroyed
            // below.
            SingleDesUi = null;
            // Shutdown is called before OnPause(true). Both are skipped when no current role
            // instance exists.
            if (RoleMgr.GetMe() != null)
            {
                RoleMgr.GetMe().Shutdown();
                RoleMgr.GetMe().OnPause(true);
            }
            // An active object named "Canvas" must exist. Otherwise Find returns null and reading
            // its transform throws.
            var canvas = GameObject.Find("Canvas");
            foreach (Transform child in canvas.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            // Objects tagged "skill" are searched across the whole scene, so ones placed outside
            // the Canvas are removed as well.
            var ts = GameObject.FindGameObjectsWithTag("skill");
            foreach (var obj in ts)
            {
                GameObject.Destroy(obj.gameObject);
            }
        }
        
        public static void LoginScene()
        {
            ClearScene();
            CreateUiByName("start scene");
        }

        /// <summary>
        /// Unlike the other screen switches, the current Canvas children are only deactivated, not
        /// destroyed. The battle screen is created after the hiding loop, so it is the one active
        /// screen. The flags are passed unchanged to the battle scene's OnInit, which runs only if
        /// Scene.FightScene.GetMe() returns an instance.
        /// </summary>
        public static void FightScene(SceneGameData data,bool isTrain = true, bool isBoss = false, bool isSpecial = false, bool isElite = false)
        {
            if (RoleMgr.GetMe() != null)
            {
                RoleMgr.GetMe().Shutdown();
                RoleMgr.GetMe().OnPause(true);
            }
            var canvas = GameObject.Find("Canvas");
            foreach (Transform child in canvas.transform)
            {
                // Hidden children keep their state, and MainScene(true) reactivates them when the
                // battle ends.
                child.gameObject.SetActive(false);
            }
            CreateUiByName("Battle scene");
            if (Scene.FightScene.GetMe() != null)
            {
                Scene.FightScene.GetMe().OnInit(data,isTrain, isBoss, isSpecial, isElite);
            }
        }

        /// <summary>
        /// Advances the level through FileMgr before rebuilding, so the new main screen is built
        /// after that call.
        /// </summary>
        public static void NextLevelScene()
        {
            FileMgr.NextLevel(false);
            MainScene(false);
        }

        /// <summary>
        /// Has two paths. With isFight true it returns from a battle without building a new main
        /// screen: children that FightScene hid are shown again, and every child still active is
        /// destroyed. For example, a hidden main screen plus an active battle screen leaves only
        /// the main screen. "skill"-tagged objects are not removed on this path. With isFight false
        /// it clears everything and creates a fresh "main scene".
        /// </summary>
        public static void MainScene(bool isFight = false)
        {
            if (isFight)
            {
                SingleDesUi = null;
                if (RoleMgr.GetMe() != null)
                {
                    RoleMgr.GetMe().Shutdown();
                    RoleMgr.GetMe().OnPause(true);
                }
                var canvas = GameObject.Find("Canvas");
                
                foreach (Transform child in canvas.transform)
                {
                    // activeSelf separates the screens hidden by FightScene from those created
                    // during the battle, which are still active.
                    if (!child.gameObject.activeSelf)
                    {
                        child.gameObject.SetActive(true);
                    }
                    else
                    {
                        GameObject.Destroy(child.gameObject);
                    }
                    
                }
            }
            else
            {
                ClearScene();
                CreateUiByName("main scene");
            }

            // curSceneId is saved before OnInit and written back after it, so reinitialising keeps
            // it. For example, an id of 3 before OnInit is 3 afterwards, whatever OnInit assigns.
            if (Scene.MainScene.GetMe() != null)
            {
                var id = Scene.MainScene.GetMe().curSceneId;
                Scene.MainScene.GetMe().OnInit();
                Scene.MainScene.GetMe().curSceneId = id;
            }
        }
        
        public static void ChoiceScene()
        {
            ClearScene();
            CreateUiByName("choose scene");
        }

        /// <summary>
        /// Does not clear the scene; the book screen is stacked above the current Canvas children.
        /// The prefab must already carry UI.BookScene.
        /// </summary>
        public static void BookScene()
        {
            var obj = CreateUiByName("tujian scene");
            if (obj != null)
            {
                obj.GetComponent<UI.BookScene>().UpdateCards();
            }
            
        }

        /// <summary>
        /// Replaces the whole screen. MakerUI is added at runtime rather than carried by the
        /// prefab.
        /// </summary>
        public static void MakerScene()
        {
            ClearScene();
            var obj = CreateUiByName("game maker");
            obj.AddComponent<MakerUI>();
        }
        
        /// <summary>
        /// General form of the screen switches: a full clear followed by one prefab by name.
        /// </summary>
        public static void CreateSceneByName(string scene)
        {
            ClearScene();
            CreateUiByName(scene);
        }
        
        /// <summary>
        /// Loads "Profabs/" + scene and makes it the newest Canvas child, so Unity UI draws it
        /// above earlier siblings. The returned object may be null, and callers check that before
        /// using it.
        /// </summary>
        public static GameObject CreateUiByName(string scene)
        {
            var ui = Resources.Load("Profabs/" + scene);
            var parent = GameObject.Find("Canvas");
            // worldPositionStays is true here, so the position and scale reset below are what
            // centre the object at the Canvas origin at unit scale.
            GameObject obj = GameObject.Instantiate(ui, parent.transform, true) as GameObject;
            // The "as GameObject" cast yields null when the loaded asset is not a GameObject, so
            // null is returned without touching the transform.
            if (obj == null)
            {
                return obj;
            }
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            var rect = obj.GetComponent<RectTransform>();
            if (rect != null)
            {
                // With stretched anchors, a zero sizeDelta makes the rect exactly match its
                // anchors. A full-stretch prefab therefore fills the Canvas.
                rect.sizeDelta = new Vector2(0,0);
            }
            return obj;
        }
         
        /// <summary>
        /// Same as CreateUiByName, but under any parent. The RectTransform size is left as the
        /// prefab defines it, so list items keep their own dimensions.
        /// </summary>
        public static GameObject CreateUiToFather(Transform father, string scene)
        {
            var profab = Resources.Load("Profabs/" + scene);
            GameObject obj = GameObject.Instantiate(profab, father, true) as GameObject;
            if (obj == null)
            {
                return obj;
            }
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            return obj;
        }
        
        /// <summary>
        /// The position and rotation are applied at creation through this Instantiate overload. The
        /// result is not null-checked here; the effect helpers below check it.
        /// </summary>
        public static GameObject CreateTexiaoUi(string scene, Vector3 pos, Quaternion r)
        {
            var parent = GameObject.Find("Battle ").transform.Find("texiao");
            var profab = Resources.Load("Partical/" + scene);
            GameObject obj = GameObject.Instantiate(profab, pos, r, parent) as GameObject;
            return obj;
        }

        public static void TianfuUi()
        {
            CreateUiByName("Gift scene");
        }

        public static void BeibaoUi()
        {
            CreateUiByName("Pack scene");
        }

        /// <summary>
        /// The prefab must already carry MessageBoxUI. The ok and no callbacks are handed to it
        /// unchanged and may be null.
        /// </summary>
        public static void MessageBoxUi(string str, Action ok = null, Action no = null)
        {
            var obj = CreateUiByName("message1 scene");
            if (obj != null)
            {
                obj.GetComponent<MessageBoxUI>().Init(str, ok, no);
            }
        }

        /// <summary>
        /// MessageBoxUI, by contrast, comes with its prefab; here MessageBox3UI is added at runtime
        /// before Init.
        /// </summary>
        public static void MessageBox3Ui(string str)
        {
            var obj = CreateUiByName("message3 scene");
            if (obj != null)
            {
                obj.AddComponent<MessageBox3UI>();
                obj.GetComponent<MessageBox3UI>().Init(str);
            }
        }

        /// <summary>
        /// GetRewardUI is added at runtime. Note that Init takes icon before ok, an order that
        /// differs from this method's parameters. The three lists and the title default to null.
        /// </summary>
        public static void GetRewardUi(string type, string text, Action ok = null, string icon = null, List<SkillData> c = null, List<EquipProperty> w = null, List<MedicProperty> m = null, string title = null)
        {
            var obj = CreateUiByName("reward scene");
            if (obj != null)
            {
                obj.AddComponent<GetRewardUI>();
                obj.GetComponent<GetRewardUI>().Init(type,text, icon, ok,c,w,m,title);
            }
        }

        /// <summary>
        /// Creates one option entry under father; index and scene are forwarded to the prefab's
        /// UI.SceneUI.
        /// </summary>
        public static void SceneUI(Transform father, int index,SceneGameData scene)
        {
            var obj = CreateUiToFather(father, "xuanxiang");
            if (obj != null)
            {
                
                obj.GetComponent<UI.SceneUI>().UpdateUi(index, scene);
            }
        }

        /// <summary>
        /// Returns the card object, or null, so the caller can position or track it. The prefab
        /// must carry Card1UI.
        /// </summary>
        public static GameObject CardUI(Transform father, BackCard c)
        {
            var obj = CreateUiToFather(father, "skill");
            if (obj != null)
            {
                var ui = obj.GetComponent<Card1UI>();
                ui.UpdateUi(c);
            }

            return obj;
        }
        
        public static GameObject EquipUI(Transform father, EquipProperty c)
        {
            var obj = CreateUiToFather(father, "weapon");
            if (obj != null)
            {
                obj.GetComponent<Weapon1UI>().UpdateUi(c);
            }
            return obj;
        }

        public static GameObject SkillDesUI(Transform father, SkillData c)
        {
            var obj = CreateUiToFather(father, "skill des");
            if (obj != null)
            {
                obj.GetComponent<UI.SkillDesUI>().UpdateUi(c);
            }

            return obj;
        }
        
        /// <summary>
        /// "card choose" is shared with ChooseCardUnlockUi. The component added at runtime decides
        /// which behaviour the screen gets.
        /// </summary>
        public static void ChooseCardUi(MonsterGroupData group)
        {
            var obj = CreateUiByName("card choose");
            if (obj != null)
            {
                var ui = obj.AddComponent<ChooseCardUI>();
                ui.Init(group);
            }
        }

        /// <summary>
        /// Same prefab as ChooseCardUi, but ChooseCardUnlockUI receives a card list and an optional
        /// callback instead of a monster group.
        /// </summary>
        public static void ChooseCardUnlockUi(List<SkillData> list, Action func = null)
        {
            var obj = CreateUiByName("card choose");
            if (obj != null)
            {
                var ui = obj.AddComponent<ChooseCardUnlockUI>();
                ui.InitCards(list, func);
            }
        }
        
        //选择武器界面
        public static void ChooseWeaponUi( MonsterGroupData group)
        {
            // Unlike the card choice screens, the prefab already carries ChooseWeaponUI.
            var obj = CreateUiByName("weapon get");
            if (obj != null)
            {
                obj.GetComponent<ChooseWeaponUI>().Init(group);
            }
        }
        
        /// <summary>
        /// isWin, data and isLogin are forwarded unchanged to the ExpUI on the prefab.
        /// </summary>
        public static void ExpUi(bool isWin,SceneGameData data, bool isLogin = false)
        {
            var obj = CreateUiByName("exp");
            if (obj != null)
            {
                obj.GetComponent<ExpUI>().UpdateUi(isWin,data, isLogin);
            }
        }
        
        /// <summary>
        /// "event scene" is one prefab reused by the event, rest, pray and train screens. The
        /// component added here decides which one it becomes.
        /// </summary>
        public static void EventSceneUi(SceneGameData data)
        {
            var obj = CreateUiByName("event scene");
            if (obj != null)
            {
                obj.AddComponent<EventSceneUI>();
                obj.GetComponent<EventSceneUI>().UpdateUi(data);
            }
        }
        
        /// <summary>
        /// Same prefab as EventSceneUi, driven by RestSceneUI instead.
        /// </summary>
        public static void RestSceneUi(SceneGameData data)
        {
            var obj = CreateUiByName("event scene");
            if (obj != null)
            {
                obj.AddComponent<RestSceneUI>();
                obj.GetComponent<RestSceneUI>().UpdateUi(data);
            }
        }
        
        /// <summary>
        /// Same prefab as EventSceneUi, driven by PraySceneUI instead.
        /// </summary>
        public static void PraySceneUi(SceneGameData data)
        {
            var obj = CreateUiByName("event scene");
            if (obj != null)
            {
                obj.AddComponent<PraySceneUI>();
                obj.GetComponent<PraySceneUI>().UpdateUi(data);
            }
        }
        
        public static void SkillDropUi(SceneGameData data)
        {
            var obj = CreateUiByName("skilldrop scene");
            if (obj != null)
            {
                obj.AddComponent<SkillDropUI>();
                obj.GetComponent<SkillDropUI>().UpdateUi(data);
            }
        }
        
        /// <summary>
        /// Same prefab as EventSceneUi, driven by TrainSceneUI instead.
        /// </summary>
        public static void TrainSceneUi(SceneGameData data)
        {
            var obj = CreateUiByName("event scene");
            if (obj != null)
            {
                obj.AddComponent<TrainSceneUI>();
                obj.GetComponent<TrainSceneUI>().UpdateUi(data);
            }
        }
        
        public static void ShopUi(SceneGameData data)
        {
            var obj = CreateUiByName("shop");
            if (obj != null)
            {
                obj.AddComponent<Shop1UI>();
                obj.GetComponent<Shop1UI>().Init(data);
            }
        }

        /// <summary>
        /// Only attaches CardSellUI; no data is passed from here.
        /// </summary>
        public static void CardSellUi()
        {
            var obj = CreateUiByName("card sell");
            if (obj != null)
            {
                obj.AddComponent<CardSellUI>();
            }
        }
        
        public static void EquipSellUi()
        {
            var obj = CreateUiByName("weapon sell");
            if (obj != null)
            {
                obj.AddComponent<EquipSellUI>();
            }
        }
        
        /// <summary>
        /// Toggles the shared popup. A show call does nothing while any popup is tracked, even one
        /// from EquipDesUi or MedicDesUi. A hide call destroys whatever popup is tracked, whatever
        /// its type. For example, EquipDesUi(..., true) followed by CardDesUi(..., false) removes
        /// the equipment popup.
        /// </summary>
        public static void CardDesUi(SkillData cardData,bool isShow, Card1UI ui, SkillIconUI iconUi = null)
        {
            if (isShow)
            {
                
                if (SingleDesUi != null)
                {
                    return;
                }
                var obj = CreateUiByName("card des");
                if (obj != null)
                {
                    obj.GetComponent<CardDesUI>().UpdateUi(cardData, ui, iconUi);
                }
                // Assigned even when creation returned null, so a failed creation leaves nothing
                // tracked and a later show can try again.
                SingleDesUi = obj;
            }
            else
            {
                if (SingleDesUi == null)
                {
                    return;
                }
                GameObject.Destroy(SingleDesUi);
                SingleDesUi = null;
            }
        }
        
        /// <summary>
        /// Same show and hide rules as CardDesUi, sharing SingleDesUi. Uses the "weapon compare"
        /// prefab, which must carry EquipDesUI.
        /// </summary>
        public static void EquipDesUi(EquipProperty equipProperty,bool isShow, Weapon1UI ui)
        {
            if (isShow)
            {
                if (SingleDesUi != null)
                {
                    return;
                }
                var obj = CreateUiByName("weapon compare");
                if (obj != null)
                {
                    obj.GetComponent<EquipDesUI>().UpdateUi(equipProperty, ui);
                }
                SingleDesUi = obj;
            }
            else
            {
                if (SingleDesUi == null)
                {
                    return;
                }
                GameObject.Destroy(SingleDesUi);
                SingleDesUi = null;
            }
        }

        /// <summary>
        /// Same show and hide rules as CardDesUi, but MedicDesUI is added at runtime rather than
        /// fetched.
        /// </summary>
        public static void MedicDesUi(MedicProperty medicProperty, bool isShow, MedicUI ui)
        {
            if (isShow)
            {
                if (SingleDesUi != null)
                {
                    return;
                }
                var obj = CreateUiByName("medic des");
                if (obj != null)
                {
                    obj.AddComponent<MedicDesUI>();
                    obj.GetComponent<MedicDesUI>().UpdateUi(medicProperty, ui);
                }

                SingleDesUi = obj;
            }
            else
            {
                if (SingleDesUi == null)
                {
                    return;
                }
                GameObject.Destroy(SingleDesUi);
                SingleDesUi = null;
            }
        }

        /// <summary>
        /// Not tracked by SingleDesUi, so any number can exist, each parented under father and
        /// returned to the caller.
        /// </summary>
        public static GameObject EquipDesUi2(Transform father, EquipProperty equipProperty,bool weared = true, bool isSelect = false)
        {
            var obj = CreateUiToFather(father, "weapon des2");
            if (obj != null)
            {
                obj.GetComponent<WeaponDesUI>().UpdateUi(equipProperty,weared,isSelect);
            }

            return obj;
        }
        
        public static void PlayerUI(Transform father, RoleData hero)
        {
            var obj = CreateUiToFather(father, "hero");
            if (obj != null)
            {
                obj.GetComponent<UI.Ready.PlayerUI>().UpdateUi(hero);
            }
        }
        
        public static void GiftCardUi(int index)
        {
            var obj = CreateUiByName("card xuanze");
            if (obj != null)
            {
                obj.GetComponent<GiftCardUI>().UpdateUi(index);
            }
        }
        
        public static void GiftTypeUi(int index)
        {
            var obj = CreateUiByName("card type");
            if (obj != null)
            {
                obj.GetComponent<GiftTypeUI>().UpdateUi(index);
            }
        }

        public static void CardTagUi(Transform father, CardTagData data)
        {
            var obj = CreateUiToFather(father, "card tag");
            if (obj != null)
            {
                obj.GetComponent<CardTagUI>().UpdateUi(data);
            }
        }

        public static void EndUi()
        {
            CreateUiByName("end");
        }
        
        /// <summary>
        /// Places a particle effect relative to a role and attaches LiziTexiaoDonghua to it.
        /// Returns null when the role has no RoleUi.
        /// </summary>
        public static GameObject TexiaoUi(BaseRole role, ParticalData texiaoData, TexiaoAnimatorData texiao)
        {
            if (role.RoleUi == null)
            {
                return null;
            }

            var scal = role.RoleUi.transform.localScale;
            // The offset is mirrored on x by Direct and scaled by the role's scale. For example,
            // Direct -1, pos_x 2, pos_y 1 and scale (0.5, 0.5, 1) give (-1, 0.5, pos_z).
            Vector3 pos = new Vector3(role.RoleUi.Direct * texiao.pos_x * scal.x, texiao.pos_y * scal.y,
                texiao.pos_z * scal.z);

            // Only the y rotation is multiplied by Direct, so the effect's yaw follows the role's
            // facing.
            Quaternion qua = Quaternion.Euler(new Vector3(texiao.rot_x, role.RoleUi.Direct * texiao.rot_y,
                texiao.rot_z));
            Vector3 texiaoPos;
            // With PosType 1 the scaled offset is added to the local position of the role's
            // parent, which must exist. Any other PosType uses the unscaled, mirrored offset on
            // its own.
            if (texiaoData.PosType == 1)
            {
                texiaoPos = role.RoleUi.transform.parent.localPosition + pos;
            }
            else
            {
                texiaoPos = new Vector3(role.RoleUi.Direct * texiao.pos_x, texiao.pos_y, texiao.pos_z);
            }
            var skillui = SceneMgr.CreateTexiaoUi(texiaoData.Name, texiaoPos, qua);
            if (skillui != null)
            {
                skillui.AddComponent<LiziTexiaoDonghua>();
                skillui.GetComponent<LiziTexiaoDonghua>().Init(role,texiaoData, texiao);
                // texiaoPos receives the scaled offset, not the final spawn position.
                skillui.GetComponent<LiziTexiaoDonghua>().texiaoPos = pos;
                // With PosType 1 the effect's own scale is multiplied by the role's scale per
                // axis, matching the scaled offset.
                if (texiaoData.PosType == 1)
                {
                    var effectScale = skillui.transform.localScale;
                    skillui.transform.localScale = new Vector3(effectScale.x * scal.x, effectScale.y * scal.y, effectScale.z * scal.z);
                }
            }

            return skillui;
        }
        
        /// <summary>
        /// Same placement as TexiaoUi, but attaches BulletLizi. It is initialised with Init, then
        /// InitBullet with one StateData. Nothing is returned.
        /// </summary>
        public static void BulletUi(BaseRole role, ParticalData texiaoData, StateData data,AnimatorData animatorData, TexiaoAnimatorData texiao)
        {
            if (role.RoleUi == null)
            {
                return;
            }
            
            var scal = role.RoleUi.transform.localScale;
            Vector3 pos = new Vector3(role.RoleUi.Direct * texiao.pos_x * scal.x, texiao.pos_y * scal.y,
                texiao.pos_z * scal.z);

            Quaternion qua = Quaternion.Euler(new Vector3(texiao.rot_x, role.RoleUi.Direct * texiao.rot_y,
                texiao.rot_z));
            Vector3 texiaoPos;
            if (texiaoData.PosType == 1)
            {
                texiaoPos = role.RoleUi.transform.parent.localPosition + pos;
            }
            else
            {
                texiaoPos = new Vector3(role.RoleUi.Direct * texiao.pos_x, texiao.pos_y, texiao.pos_z);
            }
            var skillui = SceneMgr.CreateTexiaoUi(texiaoData.Name, texiaoPos, qua);
            if (skillui != null)
            {
                skillui.AddComponent<BulletLizi>();
                skillui.GetComponent<BulletLizi>().Init(role,texiaoData, texiao);
                skillui.GetComponent<BulletLizi>().InitBullet(data,animatorData);
                if (texiaoData.PosType == 1)
                {
                    var effectScale = skillui.transform.localScale;
                    skillui.transform.localScale = new Vector3(effectScale.x * scal.x, effectScale.y * scal.y, effectScale.z * scal.z);
                }
            }
        }

        /// <summary>
        /// Same placement again. InitBullet2 receives the whole damage list plus the computed spawn
        /// position and rotation.
        /// </summary>
        public static void BulletUi2(BaseRole role, ParticalData texiaoData, List<StateData> damageList, AnimatorData animatorData, TexiaoAnimatorData texiao)
        {
            if (role.RoleUi == null)
            {
                return;
            }
            
            var scal = role.RoleUi.transform.localScale;
            Vector3 pos = new Vector3(role.RoleUi.Direct * texiao.pos_x * scal.x, texiao.pos_y * scal.y,
                texiao.pos_z * scal.z);

            Quaternion qua = Quaternion.Euler(new Vector3(texiao.rot_x, role.RoleUi.Direct * texiao.rot_y,
                texiao.rot_z));
            Vector3 texiaoPos;
            if (texiaoData.PosType == 1)
            {
                texiaoPos = role.RoleUi.transform.parent.localPosition + pos;
            }
            else
            {
                texiaoPos = new Vector3(role.RoleUi.Direct * texiao.pos_x, texiao.pos_y, texiao.pos_z);
            }
            var skillui = SceneMgr.CreateTexiaoUi(texiaoData.Name, texiaoPos, qua);
            if (skillui != null)
            {
                skillui.AddComponent<BulletLizi>();
                skillui.GetComponent<BulletLizi>().Init(role,texiaoData, texiao);
                skillui.GetComponent<BulletLizi>().InitBullet2(animatorData,damageList,texiaoPos,qua, texiao);
                if (texiaoData.PosType == 1)
                {
                    var effectScale = skillui.transform.localScale;
                    skillui.transform.localScale = new Vector3(effectScale.x * scal.x, effectScale.y * scal.y, effectScale.z * scal.z);
                }
            }
        }

        /// <summary>
        /// Draws a line effect from the source to the first target in damageList. It returns
        /// without spawning when the role has no RoleUi, the list is empty or the first target has
        /// no RoleUi. Targets after the first do not affect the line's end point.
        /// </summary>
        public static void LineUi(BaseRole role, ParticalData texiaoData, List<StateData> damageList,TexiaoAnimatorData texiao, Vector3 p)
        {
            if (role.RoleUi == null)
            {
                return;
            }

            if (damageList.Count == 0)
            {
                return;
            }

            var damage = damageList[0];
            if (damage.Target.RoleUi == null)
            {
                return;
            }
            
            var scal = role.RoleUi.transform.localScale;
            Vector3 pos = new Vector3(role.RoleUi.Direct * texiao.pos_x * scal.x, texiao.pos_y * scal.y,
                texiao.pos_z * scal.z);

            Quaternion qua = Quaternion.Euler(new Vector3(texiao.rot_x, role.RoleUi.Direct * texiao.rot_y,
                texiao.rot_z));
            Vector3 texiaoPos;
            // A non-zero p overrides both PosType rules. Vector3.zero means no position was given,
            // so the origin itself cannot be requested through p.
            if (p != Vector3.zero)
            {
                texiaoPos = p;
            }
            else if (texiaoData.PosType == 1)
            {
                texiaoPos = role.RoleUi.transform.parent.localPosition + pos;
            }
            else
            {
                texiaoPos = new Vector3(role.RoleUi.Direct * texiao.pos_x, texiao.pos_y, texiao.pos_z);
            }
            var skillui = SceneMgr.CreateTexiaoUi(texiaoData.Name, texiaoPos, qua);
            if (skillui != null)
            {
                skillui.AddComponent<LineAnimator>();
                // The end point is raised 1.2 times the target's y scale above its position. A
                // target with y scale 2 gets a point 2.4 above.
                var half = new Vector3(0, 1.2f * damage.Target.RoleUi.transform.localScale.y, 0);
                Vector3[] points = new[] {texiaoPos,damage.Target.RoleUi.transform.position + half};
                // The prefab must carry a LineRenderer. Its two points are the spawn position and
                // the raised target point.
                skillui.GetComponent<LineRenderer>().SetPositions(points);
                skillui.GetComponent<LineAnimator>().Init(role,texiaoData, texiao);
                // No AnimatorData is available here, so null is passed to InitBullet2.
                skillui.GetComponent<LineAnimator>().InitBullet2(null,damageList, texiaoPos, qua,texiao);
                if (texiaoData.PosType == 1)
                {
                    var effectScale = skillui.transform.localScale;
                    skillui.transform.localScale = new Vector3(effectScale.x * scal.x, effectScale.y * scal.y, effectScale.z * scal.z);
                }
            }
        }

        /// <summary>
        /// Returns the pointer object so the caller can move or destroy it.
        /// </summary>
        public static GameObject PointUI(Transform father)
        {
            return CreateUiToFather(father, "pointer");
        }

        public static void AutoFightUi()
        {
            var obj = CreateUiByName("auto fight");
            if (obj != null)
            {
                obj.AddComponent<AutoFightUI>();
            }
        }
        
        public static void PropertyDesUi()
        {
            var obj = CreateUiByName("quality scene");
            if (obj != null)
            {
                obj.AddComponent<PropertyDesUI>();
            }
        }
        
        public static void SettingUi()
        {
            var obj = CreateUiByName("setting scene");
            if (obj != null)
            {
                obj.AddComponent<SettingUI>();
            }
        }
    }
}
