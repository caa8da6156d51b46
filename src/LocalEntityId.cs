/*
 * Lazily created singleton that hands out decreasing negative ids: starting from 0, successive
 * GetNextLocalEntityId calls return -1, -2, -3 and so on.
 */
using UnityEngine;

public class LocalEntityId 
{
    private static LocalEntityId m_LocalEntityId = null;

    static int Id;
    private LocalEntityId() {
        Id = 0;
    }

    public static LocalEntityId instence {
        get {
            if (m_LocalEntityId == null) {
                m_LocalEntityId = new LocalEntityId();
            }
            return m_LocalEntityId;
        }
    }

    public int GetNextLocalEntityId() {
        return --Id;
    }
}
