/*
 * Spawns NumberOfNPC text objects at the origin, each showing "@" at size 96 in yellow. SpawnType
 * 0 uses TextMeshPro, and any other value uses the legacy TextMesh with TheFont.
 */
using UnityEngine;
using TMPro;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {

        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;
        

        void Awake()
        {

        }



        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";

                    text.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh text = go.AddComponent<TextMesh>();
                    // A TextMesh draws with its font's material, so that material is given to the
                    // renderer; TheFont must be assigned whenever SpawnType is not 0.
                    text.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";
                }
            }
        }
    }
}
