/*
 * Mutable holder passing two XCharacter references and a DRmagic together; all three start null.
 */
using UnityEngine;
using CALMENO;

public class CollideArgs
{
    public XCharacter self;
    public XCharacter character;
    public DRmagic magic;

    public CollideArgs() { }
}
