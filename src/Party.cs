/*
 * A party roster stored as one XML-serialized member list. The first four members are the active
 * ones, and LivingMembers keeps only those whose status is Alive.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class Party
{
    public List<Creature> Members = new List<Creature>();

    [XmlIgnore] public List<Creature> ActiveMembers { get { return Members.Take(4).ToList(); } }

    [XmlIgnore] public List<Creature> LivingMembers { get { return ActiveMembers.FindAll(c => c.Status == CreatureStatus.Alive); } }
}
