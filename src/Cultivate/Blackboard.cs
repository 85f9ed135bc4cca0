using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Cultivate
{
    public enum DataType { Coin, Key, Free }

    public class Furniture
    {
        public int id;
        public int price;
        public DataType dataType;
    }

    public class FurnitureCategory : Furniture
    {
        public List<Furniture> furnitures = new List<Furniture>();
    }

    public class Room
    {
        public int id;
        public string name;
        public Characters.CharacterType characterType;
        public List<FurnitureCategory> categories = new List<FurnitureCategory>();
    }

    public class Blackboard
    {
        private static Blackboard _instance;
        public static Blackboard Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Blackboard();
                }
                return _instance;
            }
        }

        public List<Room> roomsOrder = new List<Room>();

        public Room GetRoomByIndex(int index)
        {
            return index >= 0 && index < roomsOrder.Count ? roomsOrder[index] : null;
        }

        public Room GetRoom(int id)
        {
            return roomsOrder.Find(r => r.id == id);
        }

        public FurnitureCategory GetCategory(int id)
        {
            foreach (Room room in roomsOrder)
            {
                FurnitureCategory category = room.categories.Find(c => c.id == id);
                if (category != null)
                {
                    return category;
                }
            }
            return null;
        }

        public Room IsBindWithRoom(Characters.CharacterType type)
        {
            return roomsOrder.Find(r => r.characterType == type);
        }

        public string IsBindWithPreRoom(Characters.CharacterType type)
        {
            Room room = GetRoomByIndex(roomsOrder.FindIndex(r => r.characterType == type) - 1);
            return room != null ? room.name : null;
        }
    }

    public static class XMLFurnitureDataReader
    {
        public static void ReadData()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resources.Load<TextAsset>("Data/Furniture").text);
            List<Room> rooms = Blackboard.Instance.roomsOrder;
            rooms.Clear();
            foreach (XmlElement r in doc.DocumentElement.ChildNodes)
            {
                Room room = new Room { id = Int(r, "id"), name = r.GetAttribute("name") };
                if (r.HasAttribute("character"))
                {
                    room.characterType = (Characters.CharacterType)Enum.Parse(typeof(Characters.CharacterType), r.GetAttribute("character"));
                }
                foreach (XmlElement c in r.ChildNodes)
                {
                    FurnitureCategory category = Read(new FurnitureCategory(), c);
                    foreach (XmlElement f in c.ChildNodes)
                    {
                        category.furnitures.Add(Read(new Furniture(), f));
                    }
                    room.categories.Add(category);
                }
                rooms.Add(room);
            }
        }

        static T Read<T>(T item, XmlElement e) where T : Furniture
        {
            item.id = Int(e, "id");
            item.price = Int(e, "price");
            item.dataType = (DataType)Enum.Parse(typeof(DataType), e.GetAttribute("type"));
            return item;
        }

        static int Int(XmlElement e, string name)
        {
            return int.Parse(e.GetAttribute(name));
        }
    }
}
