/*
 * Registers FMDbContext as the store for ChargeCategory rows, reusing ABP's generic EF Core
 * repository without adding queries.
 */
using System;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Charges;

public class EfCoreChargeCategoryRepository(IDbContextProvider<FMDbContext> dbContextProvider)
    : EfCoreRepository<FMDbContext, ChargeCategory, Guid>(dbContextProvider)
{
}
