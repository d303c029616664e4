/*
 * A text note with its author, date and a free-form Parameters string; unlike the entities, it has
 * no id.
 */
using System;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

public class NoteSticker
{
    public string Text { get; set; }
    public Employee Author { get; set; }
    public DateTime Date { get; set; }
    public string Parameters { get; set; }
}
