/*
 * Icon codes with explicit integer values, so reordering members leaves each code unchanged.
 */
namespace Demands.Application.View.DTO;

public enum StatusIcon
{
    Eye = 0,
    Clip = 1,
    StructureCirclesNodeRight = 2,
    StructureCirclesNodeClosed = 3,
    Message = 4,
    WatchTimer = 5,
    StructureCircles = 6,
    StructureCirclesConnected = 7,
    Tick = 8,
    Cross = 9,
    Watch = 10,
    TickInsideCircle = 11,
    Pencil = 12,
    Circle = 13,
    FountainPen = 14,
    /// <summary>
    /// No member has value 15 or 16; the numbering resumes at 17 here.
    /// </summary>
    ArrowRight = 17,
    FlagRight = 18,
    FlagLeft = 19,
    FullTurnLeft = 20,
    FullTurnRight = 21,
    PlusInsideCircle = 22,
    ArrowLeft = 23,
    KeyLeft = 24,
    Person = 25,
    ExclamationMarkInsideCircle = 26,
    Download = 27,
    Shield = 28,
    QuestionMarkInsideCircle = 29
}
