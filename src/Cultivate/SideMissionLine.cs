/*
 * Advances to the next room, rebuilds its models, then raises SideMissionChangeRoom so listeners
 * read the new room id.
 */
using System;

namespace Cultivate
{
    public static class SideMissionLine
    {
        public static event Action SideMissionChangeRoom;

        public static void ChangeRoom()
        {
            DataBase.Instance.NextRoom();
            DecorateSystem.Instance.EnterRoom();
            if (SideMissionChangeRoom != null)
            {
                SideMissionChangeRoom();
            }
        }
    }
}
