/*
 * Document search filters with Russian display names: my documents, under review, in work, under
 * control, and all documents.
 */
using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.Search;

public enum SearchFilter
{
    [Display(Name = "Мои документы")]
    My,
    [Display(Name = "На рассмотрении")]
    Investigation,
    [Display(Name = "В работе")]
    Implementation,
    [Display(Name = "На контроле")]
    Control,
    [Display(Name = "Все документы")]
    All
}
