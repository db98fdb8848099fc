// The start: an ABP host whose module depends on FMEntityFrameworkCoreModule and points every context at
// SQLite, which stands in for SQL Server here. It makes the FM tables in an empty database, stores a few
// records of each FM entity and prints what the repositories return.
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Attachments;
using Zaltavan.FM.Charges;
using Zaltavan.FM.EntityFrameworkCore;
using Zaltavan.FM.FiscalYears;
using Zaltavan.FM.Payments;

using var application = await AbpApplicationFactory.CreateAsync<ExampleModule>(options =>
    options.Configuration.BasePath = AppContext.BaseDirectory);
await application.InitializeAsync();
using var scope = application.ServiceProvider.CreateScope();
T Get<T>() where T : notnull => scope.ServiceProvider.GetRequiredService<T>();

var db = Get<FMDbContext>();
await db.Database.EnsureDeletedAsync();
await db.Database.EnsureCreatedAsync();

var cash = await Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = "Cash", IsActive = true });
var card = await Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = "Card", AdditionalFee = 1.5m });
var office = await Get<IRepository<ChargeCategory, Guid>>().InsertAsync(new ChargeCategory { Name = "Office", Code = "OF", ChargeType = ChargeType.Expense });
var sales = await Get<IRepository<ChargeCategory, Guid>>().InsertAsync(new ChargeCategory { Name = "Sales", Code = "SA", ChargeType = ChargeType.Income });
var paper = await Get<IChargeItemRepository>().InsertAsync(new ChargeItem { Name = "Paper", SerialNumber = "C-001", ChargeType = ChargeType.Expense, ChargeDate = new DateTime(2026, 3, 2), Accrued = 120m, Actual = 118.5m, PaymentMethodId = cash.Id, ChargeCategoryId = office.Id });
var invoice = await Get<IChargeItemRepository>().InsertAsync(new ChargeItem { Name = "Invoice 17", SerialNumber = "C-002", ChargeType = ChargeType.Income, ChargeDate = new DateTime(2026, 3, 5), Accrued = 900m, Actual = 900m, PaymentMethodId = card.Id, ChargeCategoryId = sales.Id });
var main = await Get<IAccountBookRepository>().InsertAsync(new AccountBook { Name = "Main book", SerialNumber = "AB-1", IsActive = true, DisplayOrder = 1 });
var petty = await Get<IAccountBookRepository>().InsertAsync(new AccountBook { Name = "Petty cash", SerialNumber = "AB-2", IsActive = true, DisplayOrder = 2 });
await Get<IAccountBookRelationRepository>().InsertAsync(new AccountBookRelation { MasterId = main.Id, SlaveId = petty.Id, RelationType = AccountBookRelationType.Parent });
await Get<IAccountBookRelationRepository>().InsertAsync(new AccountBookRelation { MasterId = petty.Id, SlaveId = main.Id, RelationType = AccountBookRelationType.Linked });
await Get<IAccountBookChargeItemMappingRepository>().InsertAsync(new AccountBookChargeItemMapping { AccountBookId = main.Id, ChargeItemId = invoice.Id, IsMain = true, DisplayOrder = 1 });
await Get<IAccountBookChargeItemMappingRepository>().InsertAsync(new AccountBookChargeItemMapping { AccountBookId = petty.Id, ChargeItemId = paper.Id, DisplayOrder = 2 });
var march = await Get<IStatementRepository>().InsertAsync(new Statement { Name = "March bank", SerialNumber = "S-03", StatementType = StatementType.Bank, BeginTime = new DateTime(2026, 3, 1), EndTime = new DateTime(2026, 3, 31), StatementDate = new DateTime(2026, 4, 1), IncomeTotal = 900m, ExpenseTotal = 118.5m, Balance = 781.5m });
await Get<IStatementRepository>().InsertAsync(new Statement { Name = "March till", SerialNumber = "S-04", StatementType = StatementType.Cash, BeginTime = new DateTime(2026, 3, 1), EndTime = new DateTime(2026, 3, 31), StatementDate = new DateTime(2026, 4, 1) });
await Get<IStatementItemRepository>().InsertAsync(new StatementItem { StatementId = march.Id, TransactionMethodId = card.Id, Summary = "Invoice 17 paid", AccountDate = new DateTime(2026, 3, 5), CreditAmount = 900m });
var orphan = await Get<IStatementItemRepository>().InsertAsync(new StatementItem { StatementId = march.Id, TransactionMethodId = Guid.NewGuid(), Summary = "Wire, method unknown", AccountDate = new DateTime(2026, 3, 9), DebitAmount = 118.5m });
await Get<IRepository<FiscalYear, Guid>>().InsertAsync(new FiscalYear { Name = "FY2025", StartDate = new DateTime(2025, 1, 1), EndDate = new DateTime(2025, 12, 31) });
await Get<IRepository<FiscalYear, Guid>>().InsertAsync(new FiscalYear { Name = "FY2026", StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31), IsActive = true });
await Get<IAttachmentRepository>().InsertAsync(new Attachment { Name = "invoice-17.pdf", EntityType = "ChargeItem", EntityId = invoice.Id, FileId = Guid.NewGuid(), MimeType = "application/pdf", DisplayOrder = 1 });
await Get<IAttachmentRepository>().InsertAsync(new Attachment { Name = "receipt.jpg", EntityType = "ChargeItem", EntityId = paper.Id, FileId = Guid.NewGuid(), MimeType = "image/jpeg", DisplayOrder = 2 });

var books = Get<IAccountBookRepository>();
Console.WriteLine($"Account books active, by name desc, first page of 1: {string.Join(", ", (await books.GetListAsync(isActive: true, sorting: "Name desc", maxResultCount: 1)).Select(b => b.Name))} of {await books.GetCountAsync(isActive: true)}");
var relations = Get<IAccountBookRelationRepository>();
Console.WriteLine($"Relations with master Main book: {(await relations.GetListAsync(masterId: main.Id)).Count}, linked ones: {await relations.GetCountAsync(relationType: AccountBookRelationType.Linked)}");
var statements = Get<IStatementRepository>();
Console.WriteLine($"Bank statements matching \"March\": {string.Join(", ", (await statements.GetListAsync(filterText: "March", statementType: StatementType.Bank, sorting: "StatementDate desc", maxResultCount: 10)).Select(s => s.Name))} ({await statements.GetCountAsync(filterText: "March")} match the text)");
var items = Get<IStatementItemRepository>();
foreach (var item in await items.GetListWithNavigationPropertiesAsync(statementId: march.Id, sorting: "StatementItem.AccountDate asc", maxResultCount: 10))
{
    Console.WriteLine($"Statement item {item.StatementItem.Summary}: statement {item.Statement?.Name}, method {item.TransactionMethod?.Name ?? "(none)"}");
}
Console.WriteLine($"Statement items of March bank: {await items.GetCountAsync(statementId: march.Id)}, with a debit: {(await items.GetListAsync(debitAmountMin: 0.01m)).Count}, unknown-method item found by id: {(await items.GetWithNavigationPropertiesAsync(orphan.Id)).StatementItem.Summary}");
var charges = Get<IChargeItemRepository>();
foreach (var charge in await charges.GetListWithNavigationPropertiesAsync(accruedMin: 100m, sorting: "ChargeItem.Accrued desc", maxResultCount: 10))
{
    Console.WriteLine($"Charge item {charge.ChargeItem.Name}: paid by {charge.PaymentMethod?.Name}, category {charge.ChargeCategory?.Name}");
}
Console.WriteLine($"Charge items in Office: {await charges.GetCountAsync(chargeCategoryId: office.Id)}, expenses: {string.Join(", ", (await charges.GetListAsync(chargeType: ChargeType.Expense)).Select(c => c.Name))}, by id: {(await charges.GetWithNavigationPropertiesAsync(invoice.Id)).ChargeCategory?.Name}");
var mappings = Get<IAccountBookChargeItemMappingRepository>();
foreach (var mapping in await mappings.GetListWithNavigationPropertiesAsync(filterText: "C-00", sorting: "AccountBookChargeItemMapping.DisplayOrder asc", skipCount: 0, maxResultCount: 10))
{
    Console.WriteLine($"Mapping: book {mapping.AccountBook?.Name} holds charge {mapping.ChargeItem?.Name}{(mapping.AccountBookChargeItemMapping.IsMain ? " (main)" : "")}");
}
var mainMapping = (await mappings.GetListAsync(isMain: true)).Single();
Console.WriteLine($"Mappings of Main book: {await mappings.GetCountAsync(accountBookId: main.Id)}, main mapping's charge: {(await mappings.GetWithNavigationPropertiesAsync(mainMapping.Id)).ChargeItem?.Name}");
var attachments = Get<IAttachmentRepository>();
Console.WriteLine($"Attachments of Invoice 17: {string.Join(", ", (await attachments.GetListAsync(entityType: "ChargeItem", entityId: invoice.Id, sorting: "Name asc", maxResultCount: 10)).Select(a => $"{a.Name} ({a.MimeType})"))}; PDFs: {await attachments.GetCountAsync(mimeType: "pdf")}");

await application.ShutdownAsync();

[DependsOn(typeof(FMEntityFrameworkCoreModule))]
public class ExampleModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpDbContextOptions>(options => options.Configure(c => c.DbContextOptions.UseSqlite(c.ConnectionString)));
    }
}
