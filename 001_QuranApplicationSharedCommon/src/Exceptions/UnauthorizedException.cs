/*
 * An exception whose only constructor requires a message, which it passes on to Exception.
 */
namespace Quran.Application.Shared.Common.Exceptions;

using System;

public class UnauthorizedException : Exception
{
    public UnauthorizedException(string message) : base(message)
    {
    }
}
