/*
 * Registers the FM module's database mapping for ten entity types on an Entity Framework Core
 * ModelBuilder, by way of a single extension method that is called during model creation. Each
 * entity block follows the same pattern: a table name with an "FM" prefix, the library's
 * convention setup, then column names, string length limits, required flags and decimal precision.
 * Column names come from nameof, so each column is named after its property. Three sets of
 * relationships link the tables: statement items to statements with cascade delete, charge items
 * to charge categories with restricted delete, and a mapping table joining account books to charge
 * items. The blocks share no state, and EF Core resolves entity types referenced across blocks
 * once the model is built, so their order does not matter.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore.Modeling;
using Zaltavan.FM.Payments;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Charges;
using Zaltavan.FM.FiscalYears;
using Zaltavan.FM.Attachments;

namespace Zaltavan.FM.EntityFrameworkCore;

/// <summary>
/// Static holder so that ConfigureFM can be called as an extension on ModelBuilder.
/// </summary>
public static class FMDbContextModelCreatingExtensions {
    /// <summary>
    /// Adds every FM entity to the passed builder by calling builder.Entity&lt;T&gt; once per type,
    /// and returns nothing. A second call on the same builder applies the same settings again to
    /// the same entity types.
    /// </summary>
    public static void ConfigureFM(this ModelBuilder builder) {
        // Check.NotNull throws ArgumentNullException at once if builder is null, before any entity
        // is registered.
        Check.NotNull(builder, nameof(builder));

        // Passing null as the schema leaves each table in the database's default schema.
        builder.Entity<PaymentMethod>(b =>
        {
            //Configure table & schema name
            b.ToTable("FMPaymentMethods",
                schema: null);
            // Applies the library's conventions for properties that come from its base entity
            // types. The explicit Property calls below then refine the columns.
            b.ConfigureByConvention();

            //Configure other properties and relations
            b.Property(x => x.TenantId)
                .HasColumnName(nameof(PaymentMethod.TenantId));
            // IsRequired maps Name to a NOT NULL column. HasMaxLength(128) bounds the column, so
            // the database rejects longer values when changes are saved.
            b.Property(x => x.Name)
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnName(nameof(PaymentMethod.Name));
            b.Property(x => x.Alias)
                .HasMaxLength(128)
                .HasColumnName(nameof(PaymentMethod.Alias));
            b.Property(x => x.DisplayName)
                .HasMaxLength(128)
                .HasColumnName(nameof(PaymentMethod.DisplayName));
            b.Property(x => x.Description)
                .HasMaxLength(256)
                .HasColumnName(nameof(PaymentMethod.Description));
            // decimal(18, 4) keeps 18 digits in all, 4 of them after the point. The largest value
            // is therefore 99,999,999,999,999.9999, and a fee of 2.50005 is stored with only four
            // decimal places.
            b.Property(x => x.AdditionalFee)
                .HasColumnName(nameof(PaymentMethod.AdditionalFee))
                .HasColumnType("decimal(18, 4)");
            // Only the column name is set here. The column type follows from the property's CLR
            // type under the provider's defaults.
            b.Property(x => x.AdditionalFeeByPercentage)
                .HasColumnName(nameof(PaymentMethod.AdditionalFeeByPercentage));
            b.Property(x => x.DisplayOrder)
                .HasColumnName(nameof(PaymentMethod.DisplayOrder));
            b.Property(x => x.IsActive)
                .HasColumnName(nameof(PaymentMethod.IsActive));
        });

        // Each StatementItem row belongs to one Statement through StatementId. That relationship
        // is configured at the end of this block.
        builder.Entity<StatementItem>(b =>
        {
            b.ToTable("FMStatementItems",
                schema: null);
            b.ConfigureByConvention();

            b.Property(x => x.TenantId)
                .HasColumnName(nameof(StatementItem.TenantId));
            b.Property(x => x.AccountDate)
                .HasColumnName(nameof(StatementItem.AccountDate));
            b.Property(x => x.TransactionDate)
                .HasColumnName(nameof(StatementItem.TransactionDate));
            b.Property(x => x.TransactionMethodId)
                .HasColumnName(nameof(StatementItem.TransactionMethodId));
            b.Property(x => x.VoucherCategoryId)
                .HasColumnName(nameof(StatementItem.VoucherCategoryId));
            b.Property(x => x.VoucherId)
                .HasColumnName(nameof(StatementItem.VoucherId));
            // VoucherNumber and TransactionNumber are capped at 32 characters here.
            // ChargeItem.TransactionNumber allows 128, so a value copied between the two can be
            // too long for this column.
            b.Property(x => x.VoucherNumber)
                .HasMaxLength(32)
                .HasColumnName(nameof(StatementItem.VoucherNumber));
            b.Property(x => x.TransactionNumber)
                .HasMaxLength(32)
                .HasColumnName(nameof(StatementItem.TransactionNumber));
            b.Property(x => x.Summary)
                .HasMaxLength(128)
                .HasColumnName(nameof(StatementItem.Summary));
            // DebitAmount, CreditAmount and Balance share the decimal(18, 4) type used for money
            // throughout this mapping. Balance is stored as a plain column and is not computed by
            // the database.
            b.Property(x => x.DebitAmount)
                .HasColumnName(nameof(StatementItem.DebitAmount))
                .HasColumnType("decimal(18, 4)");
            b.Property(x => x.CreditAmount)
                .HasColumnName(nameof(StatementItem.CreditAmount))
                .HasColumnType("decimal(18, 4)");
            b.Property(x => x.Balance)
                .HasColumnName(nameof(StatementItem.Balance))
                .HasColumnType("decimal(18, 4)");
            b.Property(x => x.TransactionOperatorId)
                .HasColumnName(nameof(StatementItem.TransactionOperatorId));

            // Links each item to its Statement through StatementId and fills both navigations,
            // Statement and Statement.StatementItems. With Cascade, deleting a Statement row in
            // the database also deletes its StatementItems, and EF Core deletes tracked items when
            // a loaded statement is removed.
            b.HasOne<Statement>(si => si.Statement)
                .WithMany(s => s.StatementItems)
                .HasForeignKey(si => si.StatementId)
                .OnDelete(DeleteBehavior.Cascade);
        });

        // Charge categories group ChargeItems. The ChargeItem block configures the link from the
        // many side.
        builder.Entity<ChargeCategory>(b =>
        {
            b.ToTable("FMChargeCategories",
                schema: null);
            b.ConfigureByConvention();

            b.Property(x => x.TenantId)
                .HasColumnName(nameof(ChargeCategory.TenantId));
            b.Property(x => x.Name)
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnName(nameof(ChargeCategory.Name));
            b.Property(x => x.Alias)
                .HasMaxLength(128)
                .HasColumnName(nameof(ChargeCategory.Alias));
            b.Property(x => x.DisplayName)
                .HasMaxLength(128)
                .HasColumnName(nameof(ChargeCategory.DisplayName));
            // Code is both required and limited to 32 characters. Name, Alias and DisplayName
            // allow 128.
            b.Property(x => x.Code)
                .IsRequired()
                .HasMaxLength(32)
                .HasColumnName(nameof(ChargeCategory.Code));
            b.Property(x => x.Description)
                .HasMaxLength(256)
                .HasColumnName(nameof(ChargeCategory.Description));
            b.Property(x => x.ChargeType)
                .HasColumnName(nameof(ChargeCategory.ChargeType));
            b.Property(x => x.DisplayOrder)
                .HasColumnName(nameof(ChargeCategory.DisplayOrder));
            b.Property(x => x.IsActive)
                .HasColumnName(nameof(ChargeCategory.IsActive));
        });

        // ChargeItem carries amounts, account-checking fields and several user or party ids. Among
        // these ids, only ChargeCategoryId is configured as a foreign key here.
        builder.Entity<ChargeItem>(b =>
        {
            b.ToTable("FMChargeItems",
                schema: null);
            b.ConfigureByConvention();

            b.Property(x => x.TenantId)
                .HasColumnName(nameof(ChargeItem.TenantId));
            b.Property(x => x.Name)
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnName(nameof(ChargeItem.Name));
            b.Property(x => x.Alias)
                .HasMaxLength(128)
                .HasColumnName(nameof(ChargeItem.Alias));
            // SerialNumber must be present, which makes it a NOT NULL column. The mapping adds no
            // unique index, so uniqueness is left to code outside this mapping.
            b.Property(x => x.SerialNumber)
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnName(nameof(ChargeItem.SerialNumber));
            b.Property(x => x.ChargeType)
                .HasColumnName(nameof(ChargeItem.ChargeType));
            b.Property(x => x.ChargeDate)
                .HasColumnName(nameof(ChargeItem.ChargeDate));
            // Accrued and Actual are two separate decimal(18, 4) amounts, and the mapping places
            // no constraint between them.
            b.Property(x => x.Accrued)
                .HasColumnName(nameof(ChargeItem.Accrued))
                .HasColumnType("decimal(18, 4)");
            b.Property(x => x.Actual)
                .HasColumnName(nameof(ChargeItem.Actual))
                .HasColumnType("decimal(18, 4)");
            // Description here allows 1024 characters, more than the 256 used by most other
            // entities in this mapping.
            b.Property(x => x.Description)
                .HasMaxLength(1024)
                .HasColumnName(nameof(ChargeItem.Description));
            b.Property(x => x.TransactionNumber)
                .HasMaxLength(128)
                .HasColumnName(nameof(ChargeItem.TransactionNumber));
            b.Property(x => x.TransactionTime)
                .HasColumnName(nameof(ChargeItem.TransactionTime));
            b.Property(x => x.IsAccountChecked)
                .HasColumnName(nameof(ChargeItem.IsAccountChecked));
            b.Property(x => x.AccountCheckingTime)
                .HasColumnName(nameof(ChargeItem.AccountCheckingTime));
            b.Property(x => x.AccountCheckingNotes)
                .HasMaxLength(512)
                .HasColumnName(nameof(ChargeItem.AccountCheckingNotes));
            // PayerId through NegativeId are mapped as plain columns with their names only. The
            // builder declares no relationship or foreign-key constraint for them.
            b.Property(x => x.PayerId)
                .HasColumnName(nameof(ChargeItem.PayerId));
            b.Property(x => x.PayeeId)
                .HasColumnName(nameof(ChargeItem.PayeeId));
            b.Property(x => x.OperatorId)
                .HasColumnName(nameof(ChargeItem.OperatorId));
            b.Property(x => x.VerifierId)
                .HasColumnName(nameof(ChargeItem.VerifierId));
            b.Property(x => x.CashierId)
                .HasColumnName(nameof(ChargeItem.CashierId));
            b.Property(x => x.ClerkId)
                .HasColumnName(nameof(ChargeItem.ClerkId));
            b.Property(x => x.AccountingSupervisorId)
                .HasColumnName(nameof(ChargeItem.AccountingSupervisorId));
            b.Property(x => x.NegativeId)
                .HasColumnName(nameof(ChargeItem.NegativeId));

            // Restrict blocks deleting a ChargeCategory while any ChargeItem still refers to it,
            // so the delete fails instead of removing or orphaning items. Its items must be moved
            // or deleted first.
            b.HasOne<ChargeCategory>(ci => ci.ChargeCategory)
                .WithMany(cc => cc.ChargeItems)
                .HasForeignKey(ci => ci.ChargeCategoryId)
                .OnDelete(DeleteBehavior.Restrict);
        });

        // AccountBook has no navigation collections. It is joined to charge items only through
        // AccountBookChargeItemMapping, and to other books through AccountBookRelation ids.
        builder.Entity<AccountBook>(b =>
        {
            b.ToTable("FMAccountBooks",
                schema: null);
            b.ConfigureByConvention();

            b.Property(x => x.TenantId)
                .HasColumnName(nameof(AccountBook.TenantId));
            b.Property(x => x.Name)
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnName(nameof(AccountBook.Name));
            b.Property(x => x.Alias)
                .HasMaxLength(128)
                .HasColumnName(nameof(AccountBook.Alias));
            b.Property(x => x.DisplayName)
                .HasMaxLength(128)
                .HasColumnName(nameof(AccountBook.DisplayName));
            b.Property(x => x.SerialNumber)
                .HasMaxLength(128)
                .HasColumnName(nameof(AccountBook.SerialNumber));
            // StartUsingDate and the validity dates are mapped without required flags or check
            // constraints. Any ordering between them is not enforced by the database.
            b.Property(x => x.StartUsingDate)
                .HasColumnName(nameof(AccountBook.StartUsingDate));
            b.Property(x => x.ValidityBeginDate)
                .HasColumnName(nameof(AccountBook.ValidityBeginDate));
            b.Property(x => x.ValidityEndDate)
                .HasColumnName(nameof(AccountBook.ValidityEndDate));
            b.Property(x => x.OwnerId)
                .HasColumnName(nameof(AccountBook.OwnerId));
            b.Property(x => x.IsActive)
                .HasColumnName(nameof(AccountBook.IsActive));
            b.Property(x => x.DisplayOrder)
                .HasColumnName(nameof(AccountBook.DisplayOrder));
        });

        // Statement is the principal side of the StatementItem relationship configured above. EF
        // Core accepts that the earlier block refers to this type before its own block runs.
        builder.Entity<Statement>(b =>
        {
            b.ToTable("FMStatements",
                schema: null);
            b.ConfigureByConvention();

            b.Property(x => x.TenantId)
                .HasColumnName(nameof(Statement.TenantId));
            b.Property(x => x.Name)
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnName(nameof(Statement.Name));
            b.Property(x => x.Alias)
                .HasMaxLength(128)
                .HasColumnName(nameof(Statement.Alias));
            b.Property(x => x.DisplayName)
                .HasMaxLength(128)
                .HasColumnName(nameof(Statement.DisplayName));
            b.Property(x => x.CheckingDateTime)
                .HasColumnName(nameof(Statement.CheckingDateTime));
            // IsRequired after HasColumnName has the same effect as before it, because fluent
            // calls on one property all configure the same property.
            b.Property(x => x.BeginTime)
                .HasColumnName(nameof(Statement.BeginTime))
                .IsRequired();
            b.Property(x => x.EndTime)
                .HasColumnName(nameof(Statement.EndTime))
                .IsRequired();
            // SerialNumber is required and limited to 64 characters, unlike the 128-character
            // serial numbers of ChargeItem and AccountBook.
            b.Property(x => x.SerialNumber)
                .IsRequired()
                .HasMaxLength(64)
                .HasColumnName(nameof(Statement.SerialNumber));
            b.Property(x => x.Currency)
                .HasMaxLength(32)
                .HasColumnName(nameof(Statement.Currency));
            // The five balance and total fields are stored independently as decimal(18, 4). The
            // database does not check that EndingBalance agrees with BeginningBalance plus
            // IncomeTotal minus ExpenseTotal.
            b.Property(x => x.BeginningBalance)
                .HasColumnName(nameof(Statement.BeginningBalance))
                .HasColumnType("decimal(18, 4)");
            b.Property(x => x.EndingBalance)
                .HasColumnName(nameof(Statement.EndingBalance))
                .HasColumnType("decimal(18, 4)");
            b.Property(x => x.IncomeTotal)
                .HasColumnName(nameof(Statement.IncomeTotal))
                .HasColumnType("decimal(18, 4)");
            b.Property(x => x.ExpenseTotal)
                .HasColumnName(nameof(Statement.ExpenseTotal))
                .HasColumnType("decimal(18, 4)");
            b.Property(x => x.Balance)
                .HasColumnName(nameof(Statement.Balance))
                .HasColumnType("decimal(18, 4)");
            // StatementType and StatementResult have no column type set, so their storage follows
            // their CLR types under the provider's defaults.
            b.Property(x => x.StatementType)
                .HasColumnName(nameof(Statement.StatementType));
            b.Property(x => x.StatementResult)
                .HasColumnName(nameof(Statement.StatementResult));
            b.Property(x => x.ResultRemark)
                .HasMaxLength(256)
                .HasColumnName(nameof(Statement.ResultRemark));
            b.Property(x => x.Description)
                .HasMaxLength(256)
                .HasColumnName(nameof(Statement.Description));
            b.Property(x => x.StatementDate)
                .HasColumnName(nameof(Statement.StatementDate));
        });

        // Join table between AccountBook and ChargeItem, with per-link IsMain and DisplayOrder
        // values. The same pair of ids is not prevented from appearing more than once, because no
        // unique index is declared.
        builder.Entity<AccountBookChargeItemMapping>(b =>
        {
            b.ToTable("FMAccountBookChargeItemMappings",
                schema: null);
            b.ConfigureByConvention();

            b.Property(x => x.TenantId).HasColumnName(nameof(AccountBookChargeItemMapping.TenantId));
            b.Property(x => x.IsMain).HasColumnName(nameof(AccountBookChargeItemMapping.IsMain));
            b.Property(x => x.DisplayOrder).HasColumnName(nameof(AccountBookChargeItemMapping.DisplayOrder));

            // HasOne<T>().WithMany() without lambdas creates foreign keys with no navigation
            // properties on either side. Because IsRequired makes them required, EF Core's default
            // delete behaviour for these links is cascade: deleting an account book or charge item
            // removes its mapping rows.
            b.HasOne<AccountBook>().WithMany().IsRequired().HasForeignKey(x => x.AccountBookId);
            b.HasOne<ChargeItem>().WithMany().IsRequired().HasForeignKey(x => x.ChargeItemId);
        });

        // A fiscal year is a named, optionally coded date range.
        builder.Entity<FiscalYear>(b =>
        {
            b.ToTable("FMFiscalYears",
                schema: null);
            b.ConfigureByConvention();

            b.Property(x => x.TenantId)
                .HasColumnName(nameof(FiscalYear.TenantId));
            b.Property(x => x.Name)
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnName(nameof(FiscalYear.Name));
            b.Property(x => x.Alias)
                .HasMaxLength(128)
                .HasColumnName(nameof(FiscalYear.Alias));
            b.Property(x => x.DisplayName)
                .HasMaxLength(128)
                .HasColumnName(nameof(FiscalYear.DisplayName));
            b.Property(x => x.Code)
                .HasMaxLength(32)
                .HasColumnName(nameof(FiscalYear.Code));
            // StartDate and EndDate are both NOT NULL. No check constraint keeps StartDate at or
            // before EndDate, so overlapping or inverted years are not rejected here.
            b.Property(x => x.StartDate)
                .IsRequired()
                .HasColumnName(nameof(FiscalYear.StartDate));
            b.Property(x => x.EndDate)
                .IsRequired()
                .HasColumnName(nameof(FiscalYear.EndDate));
            b.Property(x => x.IsActive)
                .HasColumnName(nameof(FiscalYear.IsActive));
        });

        // An Attachment points to its owner by the EntityType text and the EntityId value.
        builder.Entity<Attachment>(b =>
        {
            b.ToTable("FMAttachments",
                schema: null);
            b.ConfigureByConvention();

            b.Property(x => x.TenantId)
                .HasColumnName(nameof(Attachment.TenantId));
            b.Property(x => x.Name)
                .HasMaxLength(128)
                .HasColumnName(nameof(Attachment.Name));
            b.Property(x => x.Description)
                .HasMaxLength(512)
                .HasColumnName(nameof(Attachment.Description));
            // EntityType is required and limited to 64 characters, and together with EntityId it
            // selects the owning record. No foreign key is declared for this pair, so the database
            // does not check that the owner exists.
            b.Property(x => x.EntityType)
                .IsRequired()
                .HasMaxLength(64)
                .HasColumnName(nameof(Attachment.EntityType));
            b.Property(x => x.EntityId)
                .HasColumnName(nameof(Attachment.EntityId));
            b.Property(x => x.Group)
                .HasMaxLength(32)
                .HasColumnName(nameof(Attachment.Group));
            // FileId is a plain column that refers to stored file content by id. The builder
            // declares no relationship for it.
            b.Property(x => x.FileId)
                .HasColumnName(nameof(Attachment.FileId));
            b.Property(x => x.DisplayOrder)
                .HasColumnName(nameof(Attachment.DisplayOrder));
            b.Property(x => x.MimeType)
                .HasMaxLength(128)
                .HasColumnName(nameof(Attachment.MimeType));
        });

        // Relates two account books through MasterId and SlaveId, together with a RelationType.
        builder.Entity<AccountBookRelation>(b =>
        {
            b.ToTable("FMAccountBookRelations",
                schema: null);
            b.ConfigureByConvention();

            b.Property(x => x.TenantId)
                .HasColumnName(nameof(AccountBookRelation.TenantId));
            // MasterId and SlaveId are mapped as plain columns. No foreign keys to FMAccountBooks
            // are configured, so deleting a book does not affect these rows.
            b.Property(x => x.MasterId)
                .HasColumnName(nameof(AccountBookRelation.MasterId));
            b.Property(x => x.SlaveId)
                .HasColumnName(nameof(AccountBookRelation.SlaveId));
            b.Property(x => x.RelationType)
                .HasColumnName(nameof(AccountBookRelation.RelationType));
        });
    }
}
