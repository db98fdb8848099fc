/*
 * Gives PaymentMethod the generic EF Core repository over FMDbContext, with nothing added.
 */
using System;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Payments;

public class EfCorePaymentMethodRepository(IDbContextProvider<FMDbContext> dbContextProvider)
    : EfCoreRepository<FMDbContext, PaymentMethod, Guid>(dbContextProvider)
{
}
