/*
 * Carries an appointment and its formatting settings through post-name formatting, along with a
 * settable Result. HasResult becomes true once Result is non-null, even when Result is empty.
 */
using Demands.Core.Model.Organization;

namespace Demands.Services.PostNames;

public class PostNameFormatContext
{
    public PostNameFormatContext(Appointment appointment, PostNameFormatterSettings settings)
    {
        this.Appointment = appointment;
        this.Settings = settings;
    }
        
    public Appointment Appointment { get; }
        
    public PostNameFormatterSettings Settings { get; init; }

    public string? Result { get; set; }

    public bool HasResult => this.Result != null;
}
