/*
 * Holds an Inspector-set int array, availableEntities, and Verovatnoca, defaulting to 100.
 */
using UnityEngine;

public class SlotProperties : MonoBehaviour
{
    public int[] availableEntities;
    public int Verovatnoca = 100;
}
