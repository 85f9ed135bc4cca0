using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Cultivate
{
    // The player's rooms, kept in persistentDataPath/Decorate.json.
    public class DataBase
    {
        [Serializable]
        public class SaveData
        {
            public int roomId;
            public List<int> categories = new List<int>();
            public List<int> furnitures = new List<int>();
            public List<int> completedRooms = new List<int>();
            public Dictionary<int, int> placed = new Dictionary<int, int>();
        }

        private static DataBase _instance;
        private static string _path;

        // Reloaded when the save folder changes.
        public static DataBase Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataBase();
                }
                if (_path != Application.persistentDataPath)
                {
                    _path = Application.persistentDataPath;
                    _instance.data = new SaveData();
                    if (File.Exists(FilePath))
                    {
                        JsonUtility.FromJsonOverwrite(File.ReadAllText(FilePath), _instance.data);
                    }
                }
                return _instance;
            }
        }

        static string FilePath
        {
            get { return Path.Combine(_path, "Decorate.json"); }
        }

        public SaveData data;
        public event Action<int> OnRoomCompleted;

        public int CurrentRoomID
        {
            get { return data.roomId != 0 ? data.roomId : Blackboard.Instance.roomsOrder[0].id; }
        }

        public bool HasRoomCompleted(int roomId)
        {
            Room room = Blackboard.Instance.GetRoom(roomId);
            return room != null && room.categories.TrueForAll(c => HasFurnitureCatecogyPlaced(c.id));
        }

        public bool HasCurrentRoomCompleted()
        {
            return HasRoomCompleted(CurrentRoomID);
        }

        public bool HasFurnitureCatecogyPlaced(int categoryId)
        {
            return data.placed.ContainsKey(categoryId);
        }

        public bool HasFurnitureCatecogyPurchased(int categoryId)
        {
            return data.categories.Contains(categoryId);
        }

        // The furniture placed in a category, 0 when none.
        public int GetPlaced(int categoryId)
        {
            int id;
            data.placed.TryGetValue(categoryId, out id);
            return id;
        }

        public void Add(List<int> list, int id)
        {
            if (!list.Contains(id))
            {
                list.Add(id);
            }
            Save();
        }

        public void Place(int categoryId, int furnitureId)
        {
            data.placed[categoryId] = furnitureId;
            Save();
        }

        public void PlacedFurniture(int categoryId, int furnitureId)
        {
            Place(categoryId, furnitureId);
            CheckHasRoomAllFurnitureCategoryUnlock();
        }

        // Raises OnRoomCompleted once, when the current room has just become complete.
        public void CheckHasRoomAllFurnitureCategoryUnlock()
        {
            int roomId = CurrentRoomID;
            if (!HasRoomCompleted(roomId) || data.completedRooms.Contains(roomId))
            {
                return;
            }
            Add(data.completedRooms, roomId);
            if (OnRoomCompleted != null)
            {
                OnRoomCompleted(roomId);
            }
        }

        public void UpgradeLevel()
        {
            GameDataInfo.Instance.level++;
            GameDataInfo.Instance.Save();
        }

        public void NextRoom()
        {
            Room room = Blackboard.Instance.GetRoomByIndex(Blackboard.Instance.roomsOrder.FindIndex(r => r.id == CurrentRoomID) + 1);
            if (room != null)
            {
                data.roomId = room.id;
                Save();
            }
        }

        private void Save()
        {
            File.WriteAllText(FilePath, JsonUtility.ToJson(data));
        }
    }
}
