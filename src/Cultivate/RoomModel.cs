/*
 * Holds a room's id and takes its photos in three steps per orientation. Ready moves the shared
 * room camera back and remembers where it was, Shot writes the image file, and End puts the camera
 * back. End needs the position Ready stored, so the steps run in that order. The image is built
 * from how much is placed in each of the room's categories, not from the camera.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Cultivate
{
    // A photo frames the room from further back and is saved as a PPM image.
    public class RoomModel : MonoBehaviour
    {
        /// <summary>
        /// Set by ModelsManager.ShowRoom; used to look up the room's categories and to name the
        /// photo file.
        /// </summary>
        public int id;
        private Vector3 cameraBeforePhoto;

        public void TakePhotographReady_Vertical()
        {
            Ready(-14f);
        }

        public void TakePhotographShot_Vertical()
        {
            Shot(90, 160);
        }

        public void TakePhotographEnd_Vertical()
        {
            ModelsManager.Instance.roomCamera.localPosition = cameraBeforePhoto;
        }

        public void TakePhotographReady_Horizontal()
        {
            Ready(-12f);
        }

        public void TakePhotographShot_Horizontal()
        {
            Shot(160, 90);
        }

        public void TakePhotographEnd_Horizontal()
        {
            TakePhotographEnd_Vertical();
        }

        private void Ready(float distance)
        {
            Transform camera = ModelsManager.Instance.roomCamera;
            cameraBeforePhoto = camera.localPosition;
            // Keeps cameraHome's x and y and only pulls z back: -14 for portrait, -12 for
            // landscape.
            camera.localPosition = new Vector3(ModelsManager.cameraHome.x, ModelsManager.cameraHome.y, distance);
        }

        // A band per category: grey while empty.
        private void Shot(int width, int height)
        {
            List<FurnitureCategory> categories = Blackboard.Instance.GetRoom(id).categories;
            // Binary PPM header: magic P6, width and height, and a maximum channel value of 255;
            // three bytes per pixel follow.
            byte[] head = Encoding.ASCII.GetBytes("P6\n" + width + " " + height + "\n255\n");
            byte[] image = new byte[head.Length + width * height * 3];
            head.CopyTo(image, 0);
            for (int i = 0; i < width * height * 3; i++)
            {
                // i / 3 is the pixel, % width gives its column, and column * Count / width picks
                // the category band. With width 90 and three categories, columns 0 to 29 use
                // category 0, 30 to 59 use category 1, and 60 to 89 use category 2. The room needs
                // at least one category.
                int placed = DataBase.Instance.GetPlaced(categories[i / 3 % width * categories.Count / width].id);
                // Channel i % 3 picks a multiplier of 3, 4 or 5, so a count of 5 gives 55, 60, 65;
                // results stay within 40 to 239, and zero placed gives mid grey 128.
                image[head.Length + i] = (byte)(placed == 0 ? 128 : placed * (i % 3 + 3) % 200 + 40);
            }
            // Overwrites any earlier photo of the same room in persistentDataPath.
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "RoomPhoto_" + id + ".ppm"), image);
        }
    }
}
