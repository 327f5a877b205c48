/*
 * Base type giving entities creation and last-modification timestamps and author names.
 */
namespace Quran.Domain.Commun;

public abstract class AuditableEntity
{
    public DateTime Created { get; set; }
    public string CreatedBy { get; set; }
    public DateTime? LastModified { get; set; }
    public string LastModifiedBy { get; set; }
}
