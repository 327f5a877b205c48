/*
 * Simple outcome model: a success flag and one error message string.
 */
namespace Quran.Application.Shared.Common.ViewModels;

public class ResultModel
{
    public bool Succeeded { get; set; }
    public string ErrorMessage { get; set; }
}
