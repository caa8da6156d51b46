/*
 * Builds card and card-pack visuals from downloaded asset bundles. Load starts coroutines that
 * read bundles under XUtil.GetCustomPath into texture dictionaries for card backs, MP digits and
 * pack skins. The draw methods then walk an object's children by name, give each renderer a
 * material from a per-shader cache or a new one, set localized title and description text, and set
 * the MP image. Card faces are not in those dictionaries; loadui fetches them one bundle at a time
 * and fills the cache when each download ends. Start must run before any draw, since it fills ss
 * and ms, which each draw reads. Description text may embed $...$ expressions, which drawText
 * fills with skill values and evaluates.
 */
using GameFramework;
using GameFramework.Resource;
using GameFramework.Sound;
using UnityGameFramework.Runtime;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using CALMENO;

public class CardResourceComponent : GameFrameworkComponent 
{
    /// <summary>
    /// ss gives the shader for each ShaderType and ms gives the material cache for it, so a face
    /// texture drawn with both shader types gets two separate materials.
    /// </summary>
    Dictionary<ShaderType, Shader> ss = new Dictionary<ShaderType, Shader>();
    Dictionary<ShaderType, Dictionary<string, Material>> ms = new Dictionary<ShaderType, Dictionary<string, Material>>();

    const string CardResourcePath = "assets/model/card/card01/textures/";
    const string PackgeResourcePath = "assets/model/packge/gs_wj_kabao/";

    Texture texture;
    /// <summary>
    /// shader and materials are the current selection. Every draw method overwrites them before
    /// building materials, so they only hold meaning inside one draw call.
    /// </summary>
    Shader shader = null;
    Shader actor = null;
    Shader actor_a = null;
    Dictionary<string, Material> materials = null;
    /// <summary>
    /// Card-back materials always go into materials_alpha, whatever shader type the draw asked for,
    /// and a cached back keeps the shader of the draw that first created it.
    /// </summary>
    Dictionary<string, Material> materials_actor = new Dictionary<string, Material>();
    Dictionary<string, Material> materials_alpha = new Dictionary<string, Material>();

    /// <summary>
    /// DrawPackage indexes this array by the last decimal digit of the item's first parameter: 13
    /// gives index 3, which is wind. Only 0 to 8 fit; a digit of 9 or a negative value throws
    /// IndexOutOfRangeException.
    /// </summary>
    string[] packgeproperty = new string[9] { "random", "fire", "water", "wind", "soil", "lighting", "physics", "light", "dark" };
    string[] property = new string[8] { "Physics", "Fire", "Water", "Wind", "Lighting", "Soil", "Light", "Dark" };
    string[] levelid = new string[3] { "L", "M", "H" };
    string[] qualityid = new string[5] { "B", "A", "S", "SS", "SSR" };

    /// <summary>
    /// Keys are the asset names the bundle reports, which Unity gives as lowercase full paths. That
    /// is why every lookup lowercases its path before searching.
    /// </summary>
    Dictionary<string, Texture> kabei = new Dictionary<string, Texture>();
    Dictionary<string, Texture> MP = new Dictionary<string, Texture>();
    Dictionary<string, Texture> packge = new Dictionary<string, Texture>();

    /// <summary>
    /// Holds the names of face downloads in flight. A second request for the same name waits on
    /// this list instead of starting another download.
    /// </summary>
    List<string> loading = new List<string>();

    /// <summary>
    /// Holds the effect objects handed in through AddEffect, which are later passed to
    /// ResourceComponent.Recycle. EffectLoaded separately records names for HasLoad.
    /// </summary>
    private List<object> EffectPrefabs = new List<object>();
    private List<string> EffectLoaded = new List<string>();

    void Start()
    {
        // Shader.Find returns null when the named shader is not found in the build.
        actor = Shader.Find("G-Star-Actor");
        actor_a = Shader.Find("G-Star-Actor-Alpha-s");
        shader = actor;
        materials = materials_actor;
        ss.Add(ShaderType.G_Star_Actor, actor);
        ss.Add(ShaderType.G_Star_Actor_Alpha, actor_a);
        ms.Add(ShaderType.G_Star_Actor, materials_actor);
        ms.Add(ShaderType.G_Star_Actor_Alpha, materials_alpha);
    }

    

    /// <summary>
    /// The three downloads run concurrently and nothing reports when they complete. Until each one
    /// ends, draws that need its textures create materials without a texture and do not cache them.
    /// </summary>
    public void Load()
	{
        StartCoroutine(loadresource("kabei", kabei));
        StartCoroutine(loadresource("MP", MP));
        StartCoroutine(loadpackgeresource(packge));
	}

    void OnDestroy()
    {
        kabei.Clear();
        MP.Clear();
        materials.Clear();
    }

    /// <summary>
    /// The bundle name is built from the lowercased argument, so MP gives kapai_mp.dat. On any
    /// error the dictionary is left as it was. Dictionary.Add throws on a name that is already
    /// present, so loading into a filled dictionary stops the coroutine at the first duplicate.
    /// </summary>
    private IEnumerator loadresource(string resourcename, Dictionary<string, Texture> dic)
    {
        string assetName = XUtil.GetCustomPath() + "/model/card/card01/textures/kapai_" + resourcename.ToLower() + ".dat";
        WWW www = new WWW(assetName);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            yield break;
        }
        AssetBundle bundle = www.assetBundle;
        if (bundle == null)
        {
            www.Dispose();
            yield break;
        }
        foreach (string name in bundle.GetAllAssetNames())
        {
            dic.Add(name, bundle.LoadAsset<Texture>(name));
        }
        // Unloading with false frees the bundle but keeps the textures already loaded, which the
        // dictionary still references.
        bundle.Unload(false);
        www.Dispose();
    }

    /// <summary>
    /// Follows the same steps as loadresource for the single pack bundle; DrawPackage reads its
    /// textures.
    /// </summary>
    private IEnumerator loadpackgeresource(Dictionary<string, Texture> dic)
    {
        string assetName = XUtil.GetCustomPath() + "/model/packge/gs_wj_kabao.dat";
        WWW www = new WWW(assetName);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            yield break;
        }
        AssetBundle bundle = www.assetBundle;
        if (bundle == null)
        {
            www.Dispose();
            yield break;
        }
        foreach (string name in bundle.GetAllAssetNames())
        {
            dic.Add(name, bundle.LoadAsset<Texture>(name));
        }
        bundle.Unload(false);
        www.Dispose();
    }

    /// <summary>
    /// The first request for a name downloads it. Later requests for the same name poll every frame
    /// until the name leaves loading, then use the cached material if there is one and otherwise
    /// their own. On a failed download the first request returns without touching the renderer,
    /// while waiting requests still assign their own untextured material.
    /// </summary>
    private IEnumerator loadtexture(string texturename, Material mat, GameObject obj)
    {
        // The cache of the shader type this draw asked for; another draw may switch materials
        // before the download ends.
        Dictionary<string, Material> cache = materials;
        if (!loading.Contains(texturename))
        {
            // Only the part before the first dot is used for the bundle file, and the whole path
            // is lowercased. Inside the bundle, the texture is looked up by its full name with
            // .jpg.
            string assetName = XUtil.GetCustomPath() + ("/model/Card/Card01/Textures/Kapai_Textures/" + texturename.Split('.')[0] + ".dat").ToLower();
            loading.Add(texturename);
            WWW www = new WWW(assetName);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                // The name leaves loading, so waiting callers stop and keep their own material.
                loading.Remove(texturename);
                www.Dispose();
                yield break;
            }
            AssetBundle bundle = www.assetBundle;
            if (bundle == null)
            {
                loading.Remove(texturename);
                www.Dispose();
                yield break;
            }
            Texture t = bundle.LoadAsset<Texture>("assets/model/card/card01/textures/kapai_textures/" + texturename + ".jpg");
            if (t != null)
            {
            }
            else
            {
                loading.Remove(texturename);
                bundle.Unload(false);
                www.Dispose();
                yield break;
            }
            mat.SetTexture("_diffuse", t);
            mat.SetFloat("_ambient",2f);
            cache.Add(texturename, mat);
            loading.Remove(texturename);
            bundle.Unload(false);
            www.Dispose();
        }
        else
        {
            while (loading.Contains(texturename))
            {
                yield return 0;
            }
            if (cache.ContainsKey(texturename))
            {
                if (!cache.TryGetValue(texturename, out mat))
                {
                }
            }
        }
        obj.GetComponent<Renderer>().sharedMaterial = mat;
    }

    /// <summary>
    /// Uses the same scheme as loadtexture for card faces, with two differences: the first request
    /// assigns the material itself right after the download, and the texture inside the bundle is
    /// addressed as the name plus .tga, without a path.
    /// </summary>
    private IEnumerator loadui(string uiname, Material mat, GameObject uiobj)
    {
        // The cache of the shader type this draw asked for; another draw may switch materials
        // before the download ends.
        Dictionary<string, Material> cache = materials;
        if (!loading.Contains(uiname))
        {
            string assetName = XUtil.GetCustomPath() + "/model/card/card01/textures/kapai_paimian/" + uiname.ToLower() + ".dat";
            loading.Add(uiname);
            WWW www = new WWW(assetName);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                loading.Remove(uiname);
                www.Dispose();
                yield break;
            }
            AssetBundle bundle = www.assetBundle;
            if (bundle == null)
            {
                loading.Remove(uiname);
                www.Dispose();
                yield break;
            }
            Texture t = bundle.LoadAsset<Texture>(uiname + ".tga");
            mat.SetTexture("_diffuse", t);
            mat.SetFloat("_ambient", 2f);
            uiobj.GetComponent<Renderer>().sharedMaterial = mat;
            cache.Add(uiname, mat);
            loading.Remove(uiname);
            bundle.Unload(false);
            www.Dispose();
        }
        else
        {
            while (loading.Contains(uiname))
            {
                yield return 0;
            }
            if (cache.ContainsKey(uiname))
            {
                if (!cache.TryGetValue(uiname, out mat))
                {
                }
            }
            uiobj.GetComponent<Renderer>().sharedMaterial = mat;
        }
    }

    /// <summary>
    /// Draws a card from its magic table row. Child names decide the branch, tested in the order
    /// paibei, ui, title, description, so a name containing two of these takes the first. The
    /// search includes go itself.
    /// </summary>
    public void DrawCard(int id, GameObject go, ShaderType shadertype = ShaderType.G_Star_Actor,bool displayText = false)
    {
        var row = GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DRmagic>().GetDataRow(id);

        // ss and ms throw KeyNotFoundException for a shader type that Start did not add, or before
        // Start has run.
        shader = ss[shadertype];
        materials = ms[shadertype];

        foreach (Transform tr in go.GetComponentsInChildren<Transform>())
        {
            if (tr.name.Contains("paibei"))
            {
                Material mat = null;
                string texturename = "assets/model/card/card01/textures/Kapai_kabei/kabei.tga".ToLower();
                if (materials_alpha.ContainsKey(texturename))
                {
                    if (!materials_alpha.TryGetValue(texturename, out mat))
                    {
                    }
                }
                else
                {
                    mat = new Material(shader);
                    Texture t;

                    // If the back bundle is not loaded yet, the material has no texture and is not
                    // cached, so the next draw tries again.
                    if (kabei.TryGetValue(texturename, out t))
                    {
                        mat.SetTexture("_diffuse", t);
                        // The ambient value of the shared back material is fixed by whichever draw
                        // creates it first: 1.7 here, 2 in the other draw methods.
                        mat.SetFloat("_ambient", 1.7f);
                        materials_alpha.Add(texturename, mat);
                    }
                }
                tr.gameObject.GetComponent<Renderer>().sharedMaterial = mat;
            }
            else if (tr.name.Contains("ui"))
            {
                Material mat = null;
                // Faces are named by the last four decimal digits of the id, so id 120035 gives
                // card_35.
                string texturename = "card_" + row.Id % 10000;
                texturename = texturename.ToLower();
                if (materials.ContainsKey(texturename))
                {
                    if (!materials.TryGetValue(texturename, out mat))
                    {
                    }
                }
                else
                {
                    mat = new Material(shader);
                    // The renderer is left alone here. loadui assigns the material once the face
                    // arrives, and continue skips the assignment below.
                    StartCoroutine(loadui("card_" + row.Id % 10000, mat, tr.gameObject));
                    continue;
                }
                tr.gameObject.GetComponent<Renderer>().sharedMaterial = mat;
            }
            else if (tr.name.Contains("title"))
            {
                // With displayText false, the label is cleared rather than left as it was.
                tr.GetComponent<Text>().text = displayText ? GameEntry.GetComponent<LocalizationComponent>().Get(row.Name):null;
            }
            else if (tr.name.Contains("description"))
            {
                if (displayText)
                {
                    // PadRight(100) pads the text with spaces to at least 100 characters. This
                    // overload always fills expressions with skill level 1.
                    drawText(tr.GetComponent<Text>(), GameEntry.GetComponent<LocalizationComponent>().Get(row.SkillDetail).PadRight(100), row, 1);
                }
                else
                {
                    tr.GetComponent<Text>().text = null;
                }
            }
        }
        drawMP(row.MPCost, go);
    }

    private void LoadPrefabSuccess(string assetName, object asset, float duration, object userData)
    {

    }

    private void LoadPrefabFailure(string assetName, LoadResourceStatus status, string errorMessage, object userData)
    {

    }

    /// <summary>
    /// Draws a card for a skill in use. The row comes from the caller, text is always shown,
    /// expressions use the skill's level, and the MP image shows skillConsume rather than the row's
    /// own cost.
    /// </summary>
    public void DrawCard(TSkillInfos skill,GameObject gameobj, DRmagic dr,int skillConsume, ShaderType shadertype = ShaderType.G_Star_Actor)
    {
        shader = ss[shadertype];
        materials = ms[shadertype];
        foreach (Transform tr in gameobj.GetComponentsInChildren<Transform>())
        {
            if (tr.name.Contains("paibei"))
            {
                Material mat = null;
                string texturename = "assets/model/card/card01/textures/Kapai_kabei/kabei.tga".ToLower();
                if (materials_alpha.ContainsKey(texturename))
                {
                    if (!materials_alpha.TryGetValue(texturename, out mat))
                    {
                    }
                }
                else
                {
                    mat = new Material(shader);
                    Texture t;

                    if (kabei.TryGetValue(texturename, out t))
                    {
                        mat.SetTexture("_diffuse", t);
                        mat.SetFloat("_ambient", 2f);
                        materials_alpha.Add(texturename, mat);
                    }
                }
                tr.gameObject.GetComponent<Renderer>().sharedMaterial = mat;
            }
            else if (tr.name.Contains("ui"))
            {
                Material mat = null;
                string texturename = "card_" + dr.Id % 10000;
                texturename = texturename.ToLower();
                if (materials.ContainsKey(texturename))
                {
                    if (!materials.TryGetValue(texturename, out mat))
                    {
                    }
                }
                else
                {
                    mat = new Material(shader);
                    StartCoroutine(loadui("card_" + dr.Id % 10000, mat, tr.gameObject));
                    continue;
                }
                tr.gameObject.GetComponent<Renderer>().sharedMaterial = mat;
            }
            else if (tr.name.Contains("title"))
            {
                tr.GetComponent<Text>().text = GameEntry.GetComponent<LocalizationComponent>().Get(dr.Name);
            }
            else if (tr.name.Contains("description"))
            {
                drawText(tr.GetComponent<Text>(), GameEntry.GetComponent<LocalizationComponent>().Get(dr.SkillDetail).PadRight(100), dr, skill.skillLevel);
            }
        }
        drawMP(skillConsume, gameobj);
    }

    /// <summary>
    /// After splitting on $, the odd pieces are expressions. For example, "Deal $para1[0]*Lv$
    /// damage" with para1[0] = 30 and level 2 splits into three pieces; the middle one becomes
    /// ~30~*~2~ and evaluates to 60, so the text reads Deal 60 damage. Text without $ is copied as
    /// it is.
    /// </summary>
    private void drawText(Text text, string str, DRmagic dr, int skilllevel)
    {
        if (!str.Contains("$"))
        {
            text.text = str;
            return;
        }

        // Each value is keyed by the name an expression uses, so para2[1] stands for the second
        // entry of para2. Values are wrapped in ~ marks so they stay separate tokens.
        Dictionary<string, float> dic = new Dictionary<string, float>();
        dic.Add("Lv", skilllevel);
        for (int i = 0; i < dr.para1.Count; i++)
        {
            dic.Add("para1[" + i + "]", dr.para1[i]);
        }
        for (int i = 0; i < dr.para2.Count; i++)
        {
            dic.Add("para2[" + i + "]", dr.para2[i]);
        }
        for (int i = 0; i < dr.para3.Count; i++)
        {
            dic.Add("para3[" + i + "]", dr.para3[i]);
        }
        for (int i = 0; i < dr.para4.Count; i++)
        {
            dic.Add("para4[" + i + "]", dr.para4[i]);
        }
        for (int i = 0; i < dr.para5.Count; i++)
        {
            dic.Add("para5[" + i + "]", dr.para5[i]);
        }

        string[] strs = str.Split('$');

        // A piece is evaluated only if another piece follows it, so a trailing unmatched $ just
        // disappears: A$B splits into two pieces, B is kept as text and the $ is lost.
        for (int i = 1; i * 2 < strs.Length; i++)
        {
            string tarstr = strs[i * 2 - 1];
            foreach (KeyValuePair<string, float> kp in dic)
            {
                if(tarstr.Contains(kp.Key))
                {
                    tarstr = tarstr.Replace(kp.Key, "~" + kp.Value.ToString() + "~");
                }
            }
            tarstr = findnum(tarstr);
            tarstr = calculate(tarstr);
            strs[i * 2 - 1] = tarstr;
        }

        text.text = string.Empty;
        foreach (string s in strs)
        {
            text.text = text.text + s;
        }
    }

    /// <summary>
    /// Splits on ~ and, in any piece that is not a number and is longer than one character,
    /// surrounds each + - * / with ~ marks, so literals typed in the text become tokens too:
    /// ~30~*2+1 comes back as ~~30~~*~2~+~1~. Single characters, such as a lone operator, are left
    /// unchanged.
    /// </summary>
    private string findnum(string str)
    {
        string[] strs = str.Split('~');
        for(int i = 0; i < strs.Length; ++i)
        {
            float num;
            if(!float.TryParse(strs[i], out num))
            {
                if(strs[i].Length != 1)
                {
                    List<char> opera = new List<char>{'+','-','*','/'};
                    for(int j = 0; j < strs[i].Length; ++j)
                    {
                        if(opera.Contains(strs[i][j]))
                        {
                            strs[i] = strs[i].Insert(j+1, "~");
                            strs[i] = strs[i].Insert(j, "~");
                            ++j;
                        }
                    }
                }
            }
        }
        string tempstr = "~";
        foreach(string s in strs)
        {
            tempstr += s + "~";
        }
        return tempstr;
    }

    /// <summary>
    /// Tokens are pushed last to first, so the first token is on top. Each step takes three or five
    /// tokens and reduces the higher-priority pair, taking the left pair first when priorities are
    /// equal. For example, 30+2*3 reduces 2*3 to 6.0 and then 30+6.0 to 36, and 10-2-3 gives 8 and
    /// then 5.
    /// </summary>
    private string calculate(string str)
    {
        Stack<string> stack = new Stack<string>();
        string[] strs = str.Split('~');
        // Skips the first and last pieces, which are always empty because of findnum's leading and
        // trailing marks, and drops any empty tokens between them.
        for(int i = strs.Length - 2; i > 0; --i)
        {
            if(strs[i] != string.Empty)
                stack.Push(strs[i]);
        }
        while(stack.Count > 1)
        {
            float val1 = float.Parse(stack.Pop());
            string operater1 = stack.Pop();
            float val2 = float.Parse(stack.Pop());
            if(stack.Count > 0)
            {
                string operater2 = stack.Pop();
                float val3 = float.Parse(stack.Pop());
                if(Compare(operater1, operater2))
                {
                    string c = cal(val1, val2, operater1);
                    stack.Push(val3.ToString());
                    stack.Push(operater2);
                    stack.Push(c);
                }
                else
                {
                    string c = cal(val2, val3, operater2);
                    stack.Push(c);
                    stack.Push(operater1);
                    stack.Push(val1.ToString());
                }
            }
            else
            {
                stack.Push(cal(val1, val2, operater1));
            }
        }
        // Parsing and printing the value again drops a trailing .0, so 60.0 becomes 60.
        return float.Parse(stack.Pop()).ToString();
    }

    /// <summary>
    /// * and / rank above + and -. An operator outside these four throws KeyNotFoundException.
    /// </summary>
    private bool Compare(string operater1, string operater2)
    {
        Dictionary<string, int> dic = new Dictionary<string, int>{
            {"+",0},
            {"-",0},
            {"*",1}, 
            {"/",1}};
        return dic[operater1] >= dic[operater2];
    }

    /// <summary>
    /// Every intermediate result is rounded to one decimal, so 1/3*3 yields 0.3 and then 0.9 rather
    /// than 1.
    /// </summary>
    private string cal(float val1, float val2, string operater)
    {
        switch(operater)
        {
            case "+": return (val1 + val2).ToString("#0.0");
            case "-": return (val1 - val2).ToString("#0.0");
            case "*": return (val1 * val2).ToString("#0.0");
            case "/": return (val1 / val2).ToString("#0.0");
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Draws an enemy card with the generic face card_0 and the default shader, and hides every
    /// child whose name contains Canvas. The child list is collected before the loop, so children
    /// under a hidden Canvas are still visited.
    /// </summary>
    public void DrawEnemyCard(int typeid, GameObject gameobj)
    {
        shader = ss[ShaderType.G_Star_Actor];
        materials = ms[ShaderType.G_Star_Actor];
        foreach (Transform tr in gameobj.GetComponentsInChildren<Transform>())
        {
            if (tr.name.Contains("paibei"))
            {
                Material mat = null;
                string texturename = "assets/model/card/card01/textures/Kapai_kabei/kabei.tga".ToLower();
                if (materials_alpha.ContainsKey(texturename))
                {
                    if (!materials_alpha.TryGetValue(texturename, out mat))
                    {
                    }
                }
                else
                {
                    mat = new Material(shader);
                    Texture t;

                    if (kabei.TryGetValue(texturename, out t))
                    {
                        mat.SetTexture("_diffuse", t);
                        mat.SetFloat("_ambient", 2f);
                        materials_alpha.Add(texturename, mat);
                    }
                }
                tr.gameObject.GetComponent<Renderer>().sharedMaterial = mat;
            }
            else if (tr.name.Contains("Canvas"))
            {
                tr.gameObject.SetActive(false);
            }
            else if (tr.name.Contains("ui"))
            {
                Material mat = null;
                string texturename = "card_" + 0;
                texturename = texturename.ToLower();
                if (materials.ContainsKey(texturename))
                {
                    if (!materials.TryGetValue(texturename, out mat))
                    {
                    }
                }
                else
                {
                    mat = new Material(shader);
                    StartCoroutine(loadui("card_" + 0, mat, tr.gameObject));
                    continue;
                }
                tr.gameObject.GetComponent<Renderer>().sharedMaterial = mat;
            }
        }
    }

    /// <summary>
    /// Sets the first RawImage found under gameobj, itself included, to the MP digit texture; for
    /// example, 3 looks up .../kapai_mp/card_id_3.png. If that texture is not loaded, the image
    /// keeps what it had.
    /// </summary>
    public void drawMP(int skillConsume, GameObject gameobj)
    {
        RawImage mp = gameobj.GetComponentInChildren<RawImage>();
        string texturename = "assets/model/card/card01/textures/Kapai_MP/card_id_" + skillConsume.ToString() + ".png";
        texturename = texturename.ToLower();
        Texture t;
        if (MP.TryGetValue(texturename, out t))
        {
            mp.texture = t;
        }
    }
    
    /// <summary>
    /// Pack materials go into the current shader's cache, keyed by the pack texture path. If the
    /// pack bundle has not arrived, an untextured material is assigned and not cached.
    /// </summary>
    public void DrawPackage(int id, GameObject gameobj, ShaderType shadertype = ShaderType.G_Star_Actor)
    {
        shader = ss[shadertype];
        materials = ms[shadertype];
        var row = GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DRItem>().GetDataRow(id);
        var path = "assets/model/packge/gs_wj_kabao/gs_wj_kabao_" + packgeproperty[row.Parameters[0] % 10] + ".tga";
        Material mat = null;
        if (materials.ContainsKey(path))
        {
            if (!materials.TryGetValue(path, out mat))
            {
            }
        }
        else
        {
            mat = new Material(shader);
            Texture t;
            if (packge.TryGetValue(path, out t))
            {
                mat.SetTexture("_diffuse", t);
                mat.SetFloat("_ambient", 2.4f);
                materials.Add(path, mat);
            }
        }
        gameobj.GetComponent<Renderer>().sharedMaterial = mat;
    }

    public void AddEffect(object obj)
    {
        EffectPrefabs.Add(obj);
    }

    public void AddLoad(string dre)
    {
        EffectLoaded.Add(dre);
    }

    public bool HasLoad(string dre)
    {
        return EffectLoaded.Contains(dre);
    }

    /// <summary>
    /// Hands every stored effect back to ResourceComponent.Recycle, then clears both lists, so
    /// HasLoad returns false for every name afterwards.
    /// </summary>
    public void RecycleEffects()
    {
        foreach (var item in EffectPrefabs)
        {
            GameEntry.GetComponent<ResourceComponent>().Recycle(item);
        }
        EffectLoaded.Clear();
        EffectPrefabs.Clear();
    }
}
