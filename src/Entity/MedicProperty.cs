/*
 * Builds an item's runtime record from its data row. It rolls a random amount for each of three
 * effect slots and scales each roll by the current player's luck.
 */
using System.Collections.Generic;
using Data;
using UnityEngine;

namespace Entity
{
    public class MedicProperty
    {
        public string Number;
        public string des;
        public float Price;
        public string pic;

        public Dictionary<string, float> Effect;
        public MedicProperty(MedicData data)
        {
            Number = data.Number;
            des = data.des;
            Price = data.Price;
            pic = data.pic;

            Effect = new Dictionary<string, float>();
            AddMedic(data);
        }

        private void AddMedic(MedicData medic)
        {
            AddEffect(medic.Effect["Effect1"], medic.Num1["min"], medic.Num1["max"]);
            AddEffect(medic.Effect["Effect2"], medic.Num2["min"], medic.Num2["max"]);
            AddEffect(medic.Effect["Effect3"], medic.Num3["min"], medic.Num3["max"]);
        }

        private void AddEffect(string type, float min, float max)
        {
            // The int overload of Random.Range excludes max, so min 10 and max 20 give 10 to 19.
            // With luck 5, a roll of 15 becomes 15 × 1.05 = 15.75. Without a current player, no
            // scaling is applied.
            float num = Random.Range((int) min, (int) max);
            if (Game.RoleMgr.GetMe() != null)
            {
                float luck = Game.RoleMgr.GetMe().Player.GetLucky();
                num = num * (1.0f + luck * 0.01f);
            }

            // A none type still uses up a roll but stores nothing. Add throws if two slots name
            // the same type.
            if (!type.Equals("none"))
            {
                this.Effect.Add(type, num);
            }
        }
    }
}
