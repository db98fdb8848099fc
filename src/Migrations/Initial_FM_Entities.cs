/*
 * Creates and removes, through EF Core's MigrationBuilder, the schema bound to FMDbContext: seven
 * tables of account books, charge categories, payment methods, statements, charge items, statement
 * items, and a table linking account books to charge items. Up creates the four tables that
 * reference nothing before the three that hold foreign keys, so every principal table exists
 * before a constraint points at it, and it ends by indexing each foreign-key column. Down drops
 * the tables in an order where every table goes only after the tables that reference it. Both
 * methods are run by the EF migrator, never called directly, and the Migration attribute's id sets
 * where this migration sits in the sequence and how it is recorded as applied.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    [DbContext(typeof(FMDbContext))]
    [Migration("20201210120000_Initial_FM_Entities")]
    public partial class Initial_FM_Entities : Migration
    {
        /// <summary>
        /// Holds no state and does nothing; all of the schema work sits in Up and Down, which the
        /// migrator calls on the instance it creates.
        /// </summary>
        public Initial_FM_Entities()
        {
        }

        /// <summary>
        /// Every table gets a non-null Guid Id as its primary key with no database default, so each
        /// insert must supply the Id, and a nullable TenantId with no index and no foreign key.
        /// Money columns use decimal(18,4), which allows 14 digits before the point and 4 after, so
        /// the largest value is 99999999999999.9999.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // FMAccountBooks has no foreign keys, so it can be created first; OwnerId is a plain
            // nullable Guid that the database does not check against any table.
            migrationBuilder.CreateTable(
                name: "FMAccountBooks",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: false),
                    Alias = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    DisplayName = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    SerialNumber = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    StartUsingDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ValidityBeginDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ValidityEndDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    OwnerId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Charge-item mappings reference this key, and a cascade from that side means
                    // deleting an account book deletes its mapping rows.
                    table.PrimaryKey("PK_FMAccountBooks", x => x.Id);
                });

            // Code is limited to 32 characters and is required, but no unique index is created, so
            // two categories may share a code.
            migrationBuilder.CreateTable(
                name: "FMChargeCategories",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: false),
                    Alias = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    DisplayName = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    Code = table.Column<string>(type: "nvarchar(32)", maxLength: 32, nullable: false),
                    Description = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    ChargeType = table.Column<int>(type: "int", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    IsActive = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FMChargeCategories", x => x.Id);
                });

            // AdditionalFee and AdditionalFeeByPercentage are stored side by side as a non-null
            // decimal and a bit; nothing in the schema ties the meaning of one to the other.
            migrationBuilder.CreateTable(
                name: "FMPaymentMethods",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: false),
                    Alias = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    DisplayName = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    Description = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    AdditionalFee = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    AdditionalFeeByPercentage = table.Column<bool>(type: "bit", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    IsActive = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FMPaymentMethods", x => x.Id);
                });

            // FMStatements is a principal for FMStatementItems and references no other table.
            // BeginTime, EndTime, StatementDate, SerialNumber and the five balance and total
            // columns are non-null, while CheckingDateTime may stay null.
            migrationBuilder.CreateTable(
                name: "FMStatements",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: false),
                    Alias = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    DisplayName = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    CheckingDateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    BeginTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EndTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    SerialNumber = table.Column<string>(type: "nvarchar(64)", maxLength: 64, nullable: false),
                    Currency = table.Column<string>(type: "nvarchar(32)", maxLength: 32, nullable: true),
                    BeginningBalance = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    EndingBalance = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    IncomeTotal = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    ExpenseTotal = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    Balance = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    StatementType = table.Column<int>(type: "int", nullable: false),
                    StatementResult = table.Column<int>(type: "int", nullable: false),
                    ResultRemark = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    Description = table.Column<string>(type: "nvarchar(256)", maxLength: 256, nullable: true),
                    StatementDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FMStatements", x => x.Id);
                });

            // FMChargeItems must come after FMChargeCategories and FMPaymentMethods because its
            // two required foreign keys point at them. The person columns from PayerId to
            // AccountingSupervisorId and NegativeId are nullable Guids with no foreign keys, so
            // the database accepts any value in them.
            migrationBuilder.CreateTable(
                name: "FMChargeItems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: false),
                    Alias = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    SerialNumber = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: false),
                    ChargeType = table.Column<int>(type: "int", nullable: false),
                    ChargeDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    Accrued = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    Actual = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    Description = table.Column<string>(type: "nvarchar(1024)", maxLength: 1024, nullable: true),
                    TransactionNumber = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    TransactionTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    IsAccountChecked = table.Column<bool>(type: "bit", nullable: false),
                    AccountCheckingTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    AccountCheckingNotes = table.Column<string>(type: "nvarchar(512)", maxLength: 512, nullable: true),
                    PayerId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    PayeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    OperatorId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    VerifierId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CashierId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ClerkId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    AccountingSupervisorId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    NegativeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    PaymentMethodId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ChargeCategoryId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FMChargeItems", x => x.Id);
                    // Restrict makes deleting a category fail while any charge item still points
                    // at it; the charge items must be moved or deleted first.
                    table.ForeignKey(
                        name: "FK_FMChargeItems_FMChargeCategories_ChargeCategoryId",
                        column: x => x.ChargeCategoryId,
                        principalTable: "FMChargeCategories",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Cascade works differently from the category key: deleting a payment method
                    // deletes its charge items, and that delete cascades on to their account-book
                    // mapping rows.
                    table.ForeignKey(
                        name: "FK_FMChargeItems_FMPaymentMethods_PaymentMethodId",
                        column: x => x.PaymentMethodId,
                        principalTable: "FMPaymentMethods",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // FMStatementItems is created after FMStatements because of its StatementId key.
            // TransactionMethodId is required but, like VoucherCategoryId, VoucherId and
            // TransactionOperatorId, has no foreign key, so the database stores whatever Guid it
            // is given.
            migrationBuilder.CreateTable(
                name: "FMStatementItems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    AccountDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    TransactionDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    TransactionMethodId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    VoucherCategoryId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    VoucherId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    VoucherNumber = table.Column<string>(type: "nvarchar(32)", maxLength: 32, nullable: true),
                    TransactionNumber = table.Column<string>(type: "nvarchar(32)", maxLength: 32, nullable: true),
                    Summary = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    DebitAmount = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    CreditAmount = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    Balance = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    TransactionOperatorId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    StatementId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FMStatementItems", x => x.Id);
                    // Statement items belong to their statement: deleting the statement removes
                    // all of its items in the same operation.
                    table.ForeignKey(
                        name: "FK_FMStatementItems_FMStatements_StatementId",
                        column: x => x.StatementId,
                        principalTable: "FMStatements",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Created last because it references both FMAccountBooks and FMChargeItems. Its key is
            // its own Id, not the pair of foreign keys, and no unique index covers the pair, so
            // the same account book and charge item can be linked more than once, for example with
            // different IsMain or DisplayOrder values.
            migrationBuilder.CreateTable(
                name: "FMAccountBookChargeItemMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    AccountBookId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ChargeItemId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    IsMain = table.Column<bool>(type: "bit", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FMAccountBookChargeItemMappings", x => x.Id);
                    // Either side being deleted removes the link row, so a mapping never outlives
                    // its account book or its charge item.
                    table.ForeignKey(
                        name: "FK_FMAccountBookChargeItemMappings_FMAccountBooks_AccountBookId",
                        column: x => x.AccountBookId,
                        principalTable: "FMAccountBooks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_FMAccountBookChargeItemMappings_FMChargeItems_ChargeItemId",
                        column: x => x.ChargeItemId,
                        principalTable: "FMChargeItems",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each foreign-key column gets a non-unique index, which supports joins on that column
            // and the lookups the database makes when a cascade or restrict check runs on delete.
            migrationBuilder.CreateIndex(
                name: "IX_FMAccountBookChargeItemMappings_AccountBookId",
                table: "FMAccountBookChargeItemMappings",
                column: "AccountBookId");

            migrationBuilder.CreateIndex(
                name: "IX_FMAccountBookChargeItemMappings_ChargeItemId",
                table: "FMAccountBookChargeItemMappings",
                column: "ChargeItemId");

            // Without this index, deleting a category would have to scan FMChargeItems to enforce
            // the restrict rule.
            migrationBuilder.CreateIndex(
                name: "IX_FMChargeItems_ChargeCategoryId",
                table: "FMChargeItems",
                column: "ChargeCategoryId");

            migrationBuilder.CreateIndex(
                name: "IX_FMChargeItems_PaymentMethodId",
                table: "FMChargeItems",
                column: "PaymentMethodId");

            // Used when fetching the items of one statement and when a statement delete cascades
            // to its items.
            migrationBuilder.CreateIndex(
                name: "IX_FMStatementItems_StatementId",
                table: "FMStatementItems",
                column: "StatementId");
        }

        /// <summary>
        /// Undoes Up. Each drop runs only after every table holding a foreign key to it is gone,
        /// because a referenced table cannot be dropped while a constraint still points at it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The mapping table goes first since it is the only table that references
            // FMAccountBooks and FMChargeItems.
            migrationBuilder.DropTable(name: "FMAccountBookChargeItemMappings");

            // With the mappings gone, nothing references account books any more.
            migrationBuilder.DropTable(name: "FMAccountBooks");

            // Dropping charge items removes their constraints on categories and payment methods,
            // which frees those two tables.
            migrationBuilder.DropTable(name: "FMChargeItems");

            // Dropping statement items removes the last reference to FMStatements.
            migrationBuilder.DropTable(name: "FMStatementItems");

            // Safe to drop only now that FMChargeItems and its restrict constraint are gone.
            migrationBuilder.DropTable(name: "FMChargeCategories");

            // Freed by the earlier drop of FMChargeItems.
            migrationBuilder.DropTable(name: "FMPaymentMethods");

            // Dropped last here; its only dependent, FMStatementItems, was removed above.
            migrationBuilder.DropTable(name: "FMStatements");
        }
    }
}
