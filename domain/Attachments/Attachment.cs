/*
 * Stores file attachments as rows that point at any other record through a type name and an id,
 * with a display order and a MIME type. It also declares a repository that lists and counts
 * attachments by those fields.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Attachments;

/// <summary>A file attached to the record that EntityType and EntityId name.</summary>
public class Attachment : Entity<Guid>
{
    public Guid? TenantId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// A free string, not a foreign key, so any value is accepted. A lookup for one record's files
    /// passes both the same EntityType text and the EntityId, as the example does with
    /// "ChargeItem".
    /// </summary>
    public string EntityType { get; set; } = null!;
    public Guid EntityId { get; set; }
    public string? Group { get; set; }
    /// <summary>
    /// Refers to the stored file by id only; the entity holds no file content.
    /// </summary>
    public Guid FileId { get; set; }
    public int DisplayOrder { get; set; }
    public string? MimeType { get; set; }
}

public static class AttachmentConsts
{
    private const string DefaultSorting = "{0}DisplayOrder asc";

    /// <summary>
    /// Gives "Attachment.DisplayOrder asc" or "DisplayOrder asc", so attachments are ordered by
    /// their display order by default.
    /// </summary>
    public static string GetDefaultSorting(bool withEntityName)
    {
        return string.Format(DefaultSorting, withEntityName ? "Attachment." : string.Empty);
    }
}

public interface IAttachmentRepository : IRepository<Attachment, Guid>
{
    Task<List<Attachment>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? description = null,
        string? entityType = null,
        Guid? entityId = null,
        string? group = null,
        Guid? fileId = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        string? mimeType = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0,
        CancellationToken cancellationToken = default);

    Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? description = null,
        string? entityType = null,
        Guid? entityId = null,
        string? group = null,
        Guid? fileId = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        string? mimeType = null,
        CancellationToken cancellationToken = default);
}
