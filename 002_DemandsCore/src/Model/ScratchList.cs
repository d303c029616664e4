/*
 * An author's list of scratches with a published flag and its times. Scratches starts as an empty
 * list, and PublishTime stays null until it is set.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

public class ScratchList:Entity
{
    public Employee Author { get; set; }
    public List<Scratch> Scratches { get; set; }
    public bool IsPublished { get; set; }
    public DateTime CreateTime { get; set; }
    public DateTime? PublishTime { get; set; }

    public ScratchList()
    {
        Scratches = new List<Scratch>();
    }
}
