/*
 * Serves FiscalYear rows from FMDbContext through ABP's generic repository, with no added queries.
 */
using System;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.FiscalYears;

public class EfCoreFiscalYearRepository(IDbContextProvider<FMDbContext> dbContextProvider)
    : EfCoreRepository<FMDbContext, FiscalYear, Guid>(dbContextProvider)
{
}
