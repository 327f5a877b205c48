using Microsoft.AspNetCore.Components;

namespace quranRCL.Shared;

public partial class TopViewAdditionnalData : ComponentBase
{

}
