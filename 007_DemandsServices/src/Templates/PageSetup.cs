/*
 * Lists two page setups; A4 comes first, so it is the enum's default (zero) value.
 */
namespace Demands.Services.Templates;
public enum PageSetup
{
    A4,
    ID1
}
