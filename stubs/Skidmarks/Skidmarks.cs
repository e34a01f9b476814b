// Stand-in for the third-party skid-mark renderer: a ring of sections, each linked to the index of
// the section before it, with nothing drawn.
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
    public class MarkSection
    {
        public Vector3 Pos, Normal;
        public float Intensity;
        public int LastIndex;
        public override string ToString() => Pos + "<-" + LastIndex;
    }

    public int maxMarks = 1024;
    MarkSection[] sections;
    int next;

    public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
    {
        sections ??= new MarkSection[maxMarks];
        int index = next;
        next = (next + 1) % maxMarks;
        sections[index] = new MarkSection { Pos = pos, Normal = normal, Intensity = intensity, LastIndex = lastIndex };
        return index;
    }
}
