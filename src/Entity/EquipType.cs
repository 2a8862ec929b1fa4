namespace Entity
{
    /// <summary>
    /// Values are the Type of weapon_config and the slot numbers of the backpack.
    /// </summary>
    public enum EquipType
    {
        onehand = 1,
        twohand = 2,
        clothes = 3,
        ornament = 4
    }
}
