namespace MELRONO
{
    /// <summary>
    /// Kinds of resource that "Create Resources from 3D" makes from a 3D element of the model.
    /// The settings store the index of the chosen value, so values keep their declaration order.
    /// </summary>
    public enum CMelronoResourceType
    {
        Material,
        Equipment,
        Labour
    }
}
