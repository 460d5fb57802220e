// Example caller of the ClickBank client library.
//   products BASE_URL API_KEY SITE            prints the site's product list
//   notification SECRET_KEY IV CIPHER_TEXT     prints the decrypted Instant Notification
using Newtonsoft.Json;
using Welviria.OpenClickBank;

if (args.Length == 4 && args[0] == "products")
{
    var service = new ClickBankService(new OpenClickBankConfig { BaseUrl = args[1], ApiKey = args[2] });
    int page = 1;
    ClickBankResponse<ProductList> reply;
    do
    {
        reply = await service.Products.GetProductsAsync(site: args[3], page: page++);
        foreach (var product in reply.Data?.Product ?? new List<Product>())
        {
            Console.WriteLine($"{product.Sku}\t{product.Title}\t{product.Price} {product.Currency}");
        }
    }
    while (reply.HasMore);
}
else if (args.Length == 4 && args[0] == "notification")
{
    var notification = new NotificationService().DecryptNotification(args[3], args[1], args[2]);
    Console.WriteLine(JsonConvert.SerializeObject(notification, Formatting.Indented));
}
else
{
    Console.Error.WriteLine("usage: products BASE_URL API_KEY SITE | notification SECRET_KEY IV CIPHER_TEXT");
    return 1;
}
return 0;
