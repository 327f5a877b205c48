/*
 * Outcome that is either success or failure and carries error strings. It is built through Success
 * and Failure because the constructor is internal.
 */
namespace Quran.Application.Shared.Common.Models;

using System.Collections.Generic;
using System.Linq;

public class Result
{
    internal Result(bool succeeded, IEnumerable<string> errors)
    {
        this.Succeeded = succeeded;
        // ToArray copies the errors into a fresh array.
        this.Errors = errors.ToArray();
    }

    public bool Succeeded { get; set; }
    public string[] Errors { get; set; }

    public static Result Success()
    {
        return new Result(true, new string[] { });
    }

    public static Result Failure(IEnumerable<string> errors)
    {
        return new Result(false, errors);
    }

    public Result AddFailures(IEnumerable<string> newErrors)
    {
        // Marks this instance as failed but leaves its Errors untouched. For example, errors [a]
        // plus [b] give a new result with [a, b], while this instance keeps [a].
        this.Succeeded = false;
        var errors = this.Errors.ToList();
        errors.AddRange(newErrors);
        return new Result(false, errors);
    }
}
